namespace de.belderio.VideoLibrary.Source.DXM.Controls.Exposure
{
    partial class ExposureLinearPlusReadoutTime
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Component = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelMaxExpTime = new System.Windows.Forms.Label();
            this.labelMinExpTime = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonResetRestart = new System.Windows.Forms.RadioButton();
            this.radioButtonFreeRunS = new System.Windows.Forms.RadioButton();
            this.radioButtonFreeRunP = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.trackBarWithLabelCounter = new de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxReadoutTime = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxPixelClock = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelMaxExpTime);
            this.groupBox1.Controls.Add(this.labelMinExpTime);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.trackBarWithLabelCounter);
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(263, 139);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "ExposureTime";
            // 
            // labelMaxExpTime
            // 
            this.labelMaxExpTime.AutoSize = true;
            this.labelMaxExpTime.Location = new System.Drawing.Point(180, 48);
            this.labelMaxExpTime.Name = "labelMaxExpTime";
            this.labelMaxExpTime.Size = new System.Drawing.Size(13, 13);
            this.labelMaxExpTime.TabIndex = 6;
            this.labelMaxExpTime.Text = "0";
            this.labelMaxExpTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelMinExpTime
            // 
            this.labelMinExpTime.AutoSize = true;
            this.labelMinExpTime.Location = new System.Drawing.Point(53, 48);
            this.labelMinExpTime.Name = "labelMinExpTime";
            this.labelMinExpTime.Size = new System.Drawing.Size(13, 13);
            this.labelMinExpTime.TabIndex = 5;
            this.labelMinExpTime.Text = "0";
            this.labelMinExpTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButtonResetRestart);
            this.groupBox2.Controls.Add(this.radioButtonFreeRunS);
            this.groupBox2.Controls.Add(this.radioButtonFreeRunP);
            this.groupBox2.Location = new System.Drawing.Point(9, 80);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(248, 53);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Mode";
            // 
            // radioButtonResetRestart
            // 
            this.radioButtonResetRestart.AutoSize = true;
            this.radioButtonResetRestart.Location = new System.Drawing.Point(183, 20);
            this.radioButtonResetRestart.Name = "radioButtonResetRestart";
            this.radioButtonResetRestart.Size = new System.Drawing.Size(58, 17);
            this.radioButtonResetRestart.TabIndex = 2;
            this.radioButtonResetRestart.TabStop = true;
            this.radioButtonResetRestart.Text = "Trigger";
            this.radioButtonResetRestart.UseVisualStyleBackColor = true;
            // 
            // radioButtonFreeRunS
            // 
            this.radioButtonFreeRunS.AutoSize = true;
            this.radioButtonFreeRunS.Location = new System.Drawing.Point(95, 20);
            this.radioButtonFreeRunS.Name = "radioButtonFreeRunS";
            this.radioButtonFreeRunS.Size = new System.Drawing.Size(79, 17);
            this.radioButtonFreeRunS.TabIndex = 1;
            this.radioButtonFreeRunS.TabStop = true;
            this.radioButtonFreeRunS.Text = "Free Run S";
            this.radioButtonFreeRunS.UseVisualStyleBackColor = true;
            // 
            // radioButtonFreeRunP
            // 
            this.radioButtonFreeRunP.AutoSize = true;
            this.radioButtonFreeRunP.Location = new System.Drawing.Point(7, 20);
            this.radioButtonFreeRunP.Name = "radioButtonFreeRunP";
            this.radioButtonFreeRunP.Size = new System.Drawing.Size(79, 17);
            this.radioButtonFreeRunP.TabIndex = 0;
            this.radioButtonFreeRunP.TabStop = true;
            this.radioButtonFreeRunP.Text = "Free Run P";
            this.radioButtonFreeRunP.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Value";
            // 
            // trackBarWithLabelCounter
            // 
            this.trackBarWithLabelCounter.BackColor = System.Drawing.SystemColors.Control;
            this.trackBarWithLabelCounter.Location = new System.Drawing.Point(46, 19);
            this.trackBarWithLabelCounter.Name = "trackBarWithLabelCounter";
            this.trackBarWithLabelCounter.Size = new System.Drawing.Size(211, 26);
            this.trackBarWithLabelCounter.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.textBoxReadoutTime);
            this.groupBox3.Location = new System.Drawing.Point(4, 150);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(125, 49);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "ReadoutTime";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(99, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "ms";
            // 
            // textBoxReadoutTime
            // 
            this.textBoxReadoutTime.Enabled = false;
            this.textBoxReadoutTime.Location = new System.Drawing.Point(7, 20);
            this.textBoxReadoutTime.Name = "textBoxReadoutTime";
            this.textBoxReadoutTime.Size = new System.Drawing.Size(86, 20);
            this.textBoxReadoutTime.TabIndex = 0;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.textBoxPixelClock);
            this.groupBox4.Location = new System.Drawing.Point(135, 149);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(132, 49);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "PixelClock";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(97, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "MHz";
            // 
            // textBoxPixelClock
            // 
            this.textBoxPixelClock.Enabled = false;
            this.textBoxPixelClock.Location = new System.Drawing.Point(7, 20);
            this.textBoxPixelClock.Name = "textBoxPixelClock";
            this.textBoxPixelClock.Size = new System.Drawing.Size(84, 20);
            this.textBoxPixelClock.TabIndex = 0;
            // 
            // ExposureLinearPlusReadoutTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Name = "ExposureLinearPlusReadoutTime";
            this.Size = new System.Drawing.Size(270, 202);
            this.BackColorChanged += new System.EventHandler(this.ExposureLinearPlusReadoutTime_BackColorChanged);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButtonResetRestart;
        private System.Windows.Forms.RadioButton radioButtonFreeRunS;
        private System.Windows.Forms.RadioButton radioButtonFreeRunP;
        private System.Windows.Forms.Label label1;
        private de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel trackBarWithLabelCounter;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxReadoutTime;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxPixelClock;
        private System.Windows.Forms.Label labelMaxExpTime;
        private System.Windows.Forms.Label labelMinExpTime;
    }
}
