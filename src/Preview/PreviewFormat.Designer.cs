namespace de.belderio.VideoLibrary.Source.DXM.Controls.Preview
{
	partial class PreviewFormat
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
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.groupBoxEffects = new System.Windows.Forms.GroupBox();
			this.checkBoxFlipV = new System.Windows.Forms.CheckBox();
			this.checkBoxFlipH = new System.Windows.Forms.CheckBox();
			this.groupBoxMode = new System.Windows.Forms.GroupBox();
			this.buttonFullScreen = new System.Windows.Forms.Button();
			this.comboBoxMode = new System.Windows.Forms.ComboBox();
			this.groupBox.SuspendLayout();
			this.groupBoxEffects.SuspendLayout();
			this.groupBoxMode.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.groupBoxEffects);
			this.groupBox.Controls.Add(this.groupBoxMode);
			this.groupBox.Location = new System.Drawing.Point(4, 4);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(266, 132);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Preview Format";
			// 
			// groupBoxEffects
			// 
			this.groupBoxEffects.Controls.Add(this.checkBoxFlipV);
			this.groupBoxEffects.Controls.Add(this.checkBoxFlipH);
			this.groupBoxEffects.Location = new System.Drawing.Point(7, 76);
			this.groupBoxEffects.Name = "groupBoxEffects";
			this.groupBoxEffects.Size = new System.Drawing.Size(253, 49);
			this.groupBoxEffects.TabIndex = 1;
			this.groupBoxEffects.TabStop = false;
			this.groupBoxEffects.Text = "Effects";
			// 
			// checkBoxFlipV
			// 
			this.checkBoxFlipV.AutoSize = true;
			this.checkBoxFlipV.Location = new System.Drawing.Point(147, 20);
			this.checkBoxFlipV.Name = "checkBoxFlipV";
			this.checkBoxFlipV.Size = new System.Drawing.Size(87, 17);
			this.checkBoxFlipV.TabIndex = 1;
			this.checkBoxFlipV.Text = "Flip Vertically";
			this.checkBoxFlipV.UseVisualStyleBackColor = true;
			this.checkBoxFlipV.CheckedChanged += new System.EventHandler(this.FlipVerticallyCheckChanged);
			// 
			// checkBoxFlipH
			// 
			this.checkBoxFlipH.AutoSize = true;
			this.checkBoxFlipH.Location = new System.Drawing.Point(21, 20);
			this.checkBoxFlipH.Name = "checkBoxFlipH";
			this.checkBoxFlipH.Size = new System.Drawing.Size(99, 17);
			this.checkBoxFlipH.TabIndex = 0;
			this.checkBoxFlipH.Text = "Flip Horizontally";
			this.checkBoxFlipH.UseVisualStyleBackColor = true;
			this.checkBoxFlipH.CheckedChanged += new System.EventHandler(this.FlipHorizontallyCheckChanged);
			// 
			// groupBoxMode
			// 
			this.groupBoxMode.Controls.Add(this.buttonFullScreen);
			this.groupBoxMode.Controls.Add(this.comboBoxMode);
			this.groupBoxMode.Location = new System.Drawing.Point(7, 20);
			this.groupBoxMode.Name = "groupBoxMode";
			this.groupBoxMode.Size = new System.Drawing.Size(253, 49);
			this.groupBoxMode.TabIndex = 0;
			this.groupBoxMode.TabStop = false;
			this.groupBoxMode.Text = "Display Mode";
			// 
			// buttonFullScreen
			// 
			this.buttonFullScreen.Location = new System.Drawing.Point(165, 18);
			this.buttonFullScreen.Name = "buttonFullScreen";
			this.buttonFullScreen.Size = new System.Drawing.Size(81, 23);
			this.buttonFullScreen.TabIndex = 1;
			this.buttonFullScreen.Text = "Full Screen";
			this.buttonFullScreen.UseVisualStyleBackColor = true;
			this.buttonFullScreen.Click += new System.EventHandler(this.FullScreenClick);
			// 
			// comboBoxMode
			// 
			this.comboBoxMode.FormattingEnabled = true;
			this.comboBoxMode.Location = new System.Drawing.Point(7, 20);
			this.comboBoxMode.Name = "comboBoxMode";
			this.comboBoxMode.Size = new System.Drawing.Size(152, 21);
			this.comboBoxMode.TabIndex = 0;
			this.comboBoxMode.SelectedIndexChanged += new System.EventHandler(this.DisplayModeChanged);
			// 
			// PreviewFormat
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox);
			this.Name = "PreviewFormat";
			this.Size = new System.Drawing.Size(270, 139);
			this.groupBox.ResumeLayout(false);
			this.groupBoxEffects.ResumeLayout(false);
			this.groupBoxEffects.PerformLayout();
			this.groupBoxMode.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.GroupBox groupBoxEffects;
		private System.Windows.Forms.GroupBox groupBoxMode;
		private System.Windows.Forms.Button buttonFullScreen;
		private System.Windows.Forms.ComboBox comboBoxMode;
		private System.Windows.Forms.CheckBox checkBoxFlipV;
		private System.Windows.Forms.CheckBox checkBoxFlipH;
	}
}
