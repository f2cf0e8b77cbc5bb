namespace de.belderio.VideoLibrary.Source.DXM.Controls.Acquire
{
    partial class AcquireSave
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonSnap = new System.Windows.Forms.Button();
            this.groupBoxFormat = new System.Windows.Forms.GroupBox();
            this.comboBoxFormat = new System.Windows.Forms.ComboBox();
            this.groupBoxFilename = new System.Windows.Forms.GroupBox();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBoxFormat.SuspendLayout();
            this.groupBoxFilename.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonSnap);
            this.groupBox1.Controls.Add(this.groupBoxFormat);
            this.groupBox1.Controls.Add(this.groupBoxFilename);
            this.groupBox1.Location = new System.Drawing.Point(4, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(263, 130);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Acquire";
            // 
            // buttonSnap
            // 
            this.buttonSnap.Location = new System.Drawing.Point(145, 89);
            this.buttonSnap.Name = "buttonSnap";
            this.buttonSnap.Size = new System.Drawing.Size(94, 23);
            this.buttonSnap.TabIndex = 5;
            this.buttonSnap.Text = "Snap and Save";
            this.buttonSnap.UseVisualStyleBackColor = true;
            this.buttonSnap.Click += new System.EventHandler(this.Snap_Click);
            // 
            // groupBoxFormat
            // 
            this.groupBoxFormat.Controls.Add(this.comboBoxFormat);
            this.groupBoxFormat.Location = new System.Drawing.Point(7, 72);
            this.groupBoxFormat.Name = "groupBoxFormat";
            this.groupBoxFormat.Size = new System.Drawing.Size(111, 49);
            this.groupBoxFormat.TabIndex = 4;
            this.groupBoxFormat.TabStop = false;
            this.groupBoxFormat.Text = "Format";
            // 
            // comboBoxFormat
            // 
            this.comboBoxFormat.FormattingEnabled = true;
            this.comboBoxFormat.Items.AddRange(new object[] {
            "Y12",
            "RGB"});
            this.comboBoxFormat.Location = new System.Drawing.Point(6, 19);
            this.comboBoxFormat.Name = "comboBoxFormat";
            this.comboBoxFormat.Size = new System.Drawing.Size(95, 21);
            this.comboBoxFormat.TabIndex = 2;
            this.comboBoxFormat.Text = "RGB";
            // 
            // groupBoxFilename
            // 
            this.groupBoxFilename.Controls.Add(this.textBoxFileName);
            this.groupBoxFilename.Controls.Add(this.buttonBrowse);
            this.groupBoxFilename.Location = new System.Drawing.Point(7, 19);
            this.groupBoxFilename.Name = "groupBoxFilename";
            this.groupBoxFilename.Size = new System.Drawing.Size(250, 46);
            this.groupBoxFilename.TabIndex = 3;
            this.groupBoxFilename.TabStop = false;
            this.groupBoxFilename.Text = "Filename";
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Location = new System.Drawing.Point(6, 19);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(180, 20);
            this.textBoxFileName.TabIndex = 1;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(192, 17);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(52, 23);
            this.buttonBrowse.TabIndex = 0;
            this.buttonBrowse.Text = "Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.Browse_Click);
            // 
            // AcquireSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "AcquireSave";
            this.Size = new System.Drawing.Size(270, 133);
            this.groupBox1.ResumeLayout(false);
            this.groupBoxFormat.ResumeLayout(false);
            this.groupBoxFilename.ResumeLayout(false);
            this.groupBoxFilename.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBoxFormat;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonSnap;
        private System.Windows.Forms.GroupBox groupBoxFormat;
        private System.Windows.Forms.GroupBox groupBoxFilename;
    }
}
