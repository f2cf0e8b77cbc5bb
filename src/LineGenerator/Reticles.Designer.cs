using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.LineGenerator
{
    partial class Reticles
    {
        /// <summary> 
        ///Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.groupBoxColor = new System.Windows.Forms.GroupBox();
            this.radioButtonWhite = new System.Windows.Forms.RadioButton();
            this.radioButtonG75 = new System.Windows.Forms.RadioButton();
            this.radioButtonG50 = new System.Windows.Forms.RadioButton();
            this.radioButtonG25 = new System.Windows.Forms.RadioButton();
            this.radioButtonBlack = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonDashed = new System.Windows.Forms.RadioButton();
            this.radioButtonSolid = new System.Windows.Forms.RadioButton();
            this.groupBoxLine = new System.Windows.Forms.GroupBox();
            this.radioButtonThick = new System.Windows.Forms.RadioButton();
            this.radioButtonThin = new System.Windows.Forms.RadioButton();
            this.groupBoxPos = new System.Windows.Forms.GroupBox();
            this.buttonCenter = new System.Windows.Forms.Button();
            this.labelY = new System.Windows.Forms.Label();
            this.numericUpDownRetY = new System.Windows.Forms.NumericUpDown();
            this.labelX = new System.Windows.Forms.Label();
            this.numericUpDownRetX = new System.Windows.Forms.NumericUpDown();
            this.checkBoxShow = new System.Windows.Forms.CheckBox();
            this.radioButtonRet2 = new System.Windows.Forms.RadioButton();
            this.radioButtonRet1 = new System.Windows.Forms.RadioButton();
            this.groupBox.SuspendLayout();
            this.groupBoxColor.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxLine.SuspendLayout();
            this.groupBoxPos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRetY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRetX)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.groupBoxColor);
            this.groupBox.Controls.Add(this.groupBox1);
            this.groupBox.Controls.Add(this.groupBoxLine);
            this.groupBox.Controls.Add(this.groupBoxPos);
            this.groupBox.Controls.Add(this.checkBoxShow);
            this.groupBox.Controls.Add(this.radioButtonRet2);
            this.groupBox.Controls.Add(this.radioButtonRet1);
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(270, 205);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Reticles";
            // 
            // groupBoxColor
            // 
            this.groupBoxColor.Controls.Add(this.radioButtonWhite);
            this.groupBoxColor.Controls.Add(this.radioButtonG75);
            this.groupBoxColor.Controls.Add(this.radioButtonG50);
            this.groupBoxColor.Controls.Add(this.radioButtonG25);
            this.groupBoxColor.Controls.Add(this.radioButtonBlack);
            this.groupBoxColor.Location = new System.Drawing.Point(7, 150);
            this.groupBoxColor.Name = "groupBoxColor";
            this.groupBoxColor.Size = new System.Drawing.Size(257, 47);
            this.groupBoxColor.TabIndex = 10;
            this.groupBoxColor.TabStop = false;
            this.groupBoxColor.Text = "Color";
            // 
            // radioButtonWhite
            // 
            this.radioButtonWhite.BackColor = System.Drawing.Color.White;
            this.radioButtonWhite.ForeColor = System.Drawing.Color.Black;
            this.radioButtonWhite.Location = new System.Drawing.Point(205, 20);
            this.radioButtonWhite.Name = "radioButtonWH";
            this.radioButtonWhite.Size = new System.Drawing.Size(40, 17);
            this.radioButtonWhite.TabIndex = 4;
            this.radioButtonWhite.TabStop = true;
            this.radioButtonWhite.UseVisualStyleBackColor = false;
            this.radioButtonWhite.CheckedChanged += new System.EventHandler(this.LineColorChanged);
            // 
            // radioButtonG75
            // 
            this.radioButtonG75.BackColor = System.Drawing.Color.LightGray;
            this.radioButtonG75.ForeColor = System.Drawing.Color.Black;
            this.radioButtonG75.Location = new System.Drawing.Point(156, 20);
            this.radioButtonG75.Name = "radioButtonG75";
            this.radioButtonG75.Size = new System.Drawing.Size(40, 17);
            this.radioButtonG75.TabIndex = 3;
            this.radioButtonG75.TabStop = true;
            this.radioButtonG75.UseVisualStyleBackColor = false;
            this.radioButtonG75.CheckedChanged += new System.EventHandler(this.LineColorChanged);
            // 
            // radioButtonG50
            // 
            this.radioButtonG50.BackColor = System.Drawing.Color.DarkGray;
            this.radioButtonG50.ForeColor = System.Drawing.Color.White;
            this.radioButtonG50.Location = new System.Drawing.Point(107, 20);
            this.radioButtonG50.Name = "radioButtonG50";
            this.radioButtonG50.Size = new System.Drawing.Size(40, 17);
            this.radioButtonG50.TabIndex = 2;
            this.radioButtonG50.TabStop = true;
            this.radioButtonG50.UseVisualStyleBackColor = false;
            this.radioButtonG50.CheckedChanged += new System.EventHandler(this.LineColorChanged);
            // 
            // radioButtonG25
            // 
            this.radioButtonG25.BackColor = System.Drawing.Color.DimGray;
            this.radioButtonG25.ForeColor = System.Drawing.Color.White;
            this.radioButtonG25.Location = new System.Drawing.Point(58, 20);
            this.radioButtonG25.Name = "radioButtonG25";
            this.radioButtonG25.Size = new System.Drawing.Size(40, 17);
            this.radioButtonG25.TabIndex = 1;
            this.radioButtonG25.TabStop = true;
            this.radioButtonG25.UseVisualStyleBackColor = false;
            this.radioButtonG25.CheckedChanged += new System.EventHandler(this.LineColorChanged);
            // 
            // radioButtonBlack
            // 
            this.radioButtonBlack.BackColor = System.Drawing.Color.Black;
            this.radioButtonBlack.ForeColor = System.Drawing.Color.White;
            this.radioButtonBlack.Location = new System.Drawing.Point(9, 20);
            this.radioButtonBlack.Name = "radioButtonBlack";
            this.radioButtonBlack.Size = new System.Drawing.Size(40, 17);
            this.radioButtonBlack.TabIndex = 0;
            this.radioButtonBlack.TabStop = true;
            this.radioButtonBlack.UseVisualStyleBackColor = false;
            this.radioButtonBlack.CheckedChanged += new System.EventHandler(this.LineColorChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonDashed);
            this.groupBox1.Controls.Add(this.radioButtonSolid);
            this.groupBox1.Location = new System.Drawing.Point(139, 96);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(125, 47);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Mode";
            // 
            // radioButtonDashed
            // 
            this.radioButtonDashed.AutoSize = true;
            this.radioButtonDashed.Location = new System.Drawing.Point(59, 20);
            this.radioButtonDashed.Name = "radioButtonDashed";
            this.radioButtonDashed.Size = new System.Drawing.Size(62, 17);
            this.radioButtonDashed.TabIndex = 1;
            this.radioButtonDashed.TabStop = true;
            this.radioButtonDashed.Text = "Dashed";
            this.radioButtonDashed.UseVisualStyleBackColor = true;
            this.radioButtonDashed.CheckedChanged += new System.EventHandler(this.LineStyleChanged);
            // 
            // radioButtonSolid
            // 
            this.radioButtonSolid.AutoSize = true;
            this.radioButtonSolid.Location = new System.Drawing.Point(7, 20);
            this.radioButtonSolid.Name = "radioButtonSolid";
            this.radioButtonSolid.Size = new System.Drawing.Size(48, 17);
            this.radioButtonSolid.TabIndex = 0;
            this.radioButtonSolid.TabStop = true;
            this.radioButtonSolid.Text = "Solid";
            this.radioButtonSolid.UseVisualStyleBackColor = true;
            this.radioButtonSolid.CheckedChanged += new System.EventHandler(this.LineStyleChanged);
            // 
            // groupBoxLine
            // 
            this.groupBoxLine.Controls.Add(this.radioButtonThick);
            this.groupBoxLine.Controls.Add(this.radioButtonThin);
            this.groupBoxLine.Location = new System.Drawing.Point(7, 96);
            this.groupBoxLine.Name = "groupBoxLine";
            this.groupBoxLine.Size = new System.Drawing.Size(125, 47);
            this.groupBoxLine.TabIndex = 8;
            this.groupBoxLine.TabStop = false;
            this.groupBoxLine.Text = "Line";
            // 
            // radioButtonThick
            // 
            this.radioButtonThick.AutoSize = true;
            this.radioButtonThick.Location = new System.Drawing.Point(59, 20);
            this.radioButtonThick.Name = "radioButtonThick";
            this.radioButtonThick.Size = new System.Drawing.Size(52, 17);
            this.radioButtonThick.TabIndex = 1;
            this.radioButtonThick.TabStop = true;
            this.radioButtonThick.Text = "Thick";
            this.radioButtonThick.UseVisualStyleBackColor = true;
            this.radioButtonThick.CheckedChanged += new System.EventHandler(this.LineThicknessChanged);
            // 
            // radioButtonThin
            // 
            this.radioButtonThin.AutoSize = true;
            this.radioButtonThin.Location = new System.Drawing.Point(7, 20);
            this.radioButtonThin.Name = "radioButtonThin";
            this.radioButtonThin.Size = new System.Drawing.Size(46, 17);
            this.radioButtonThin.TabIndex = 0;
            this.radioButtonThin.TabStop = true;
            this.radioButtonThin.Text = "Thin";
            this.radioButtonThin.UseVisualStyleBackColor = true;
            this.radioButtonThin.CheckedChanged += new System.EventHandler(this.LineThicknessChanged);
            // 
            // groupBoxPos
            // 
            this.groupBoxPos.Controls.Add(this.buttonCenter);
            this.groupBoxPos.Controls.Add(this.labelY);
            this.groupBoxPos.Controls.Add(this.numericUpDownRetY);
            this.groupBoxPos.Controls.Add(this.labelX);
            this.groupBoxPos.Controls.Add(this.numericUpDownRetX);
            this.groupBoxPos.Location = new System.Drawing.Point(6, 43);
            this.groupBoxPos.Name = "groupBoxPos";
            this.groupBoxPos.Size = new System.Drawing.Size(258, 46);
            this.groupBoxPos.TabIndex = 7;
            this.groupBoxPos.TabStop = false;
            this.groupBoxPos.Text = "Position";
            // 
            // buttonCenter
            // 
            this.buttonCenter.Location = new System.Drawing.Point(157, 15);
            this.buttonCenter.Name = "buttonCenter";
            this.buttonCenter.Size = new System.Drawing.Size(95, 23);
            this.buttonCenter.TabIndex = 8;
            this.buttonCenter.Text = "Center";
            this.buttonCenter.UseVisualStyleBackColor = true;
            this.buttonCenter.Click += new System.EventHandler(this.CenterClick);
            // 
            // labelY
            // 
            this.labelY.AutoSize = true;
            this.labelY.Location = new System.Drawing.Point(81, 20);
            this.labelY.Name = "labelY";
            this.labelY.Size = new System.Drawing.Size(14, 13);
            this.labelY.TabIndex = 3;
            this.labelY.Text = "Y";
            // 
            // numericUpDownRetY
            // 
            this.numericUpDownRetY.Location = new System.Drawing.Point(101, 18);
            this.numericUpDownRetY.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.numericUpDownRetY.Name = "numericUpDownRetY";
            this.numericUpDownRetY.Size = new System.Drawing.Size(46, 20);
            this.numericUpDownRetY.TabIndex = 2;
            this.numericUpDownRetY.ValueChanged += new System.EventHandler(this.PosYChanged);
            // 
            // labelX
            // 
            this.labelX.AutoSize = true;
            this.labelX.Location = new System.Drawing.Point(7, 20);
            this.labelX.Name = "labelX";
            this.labelX.Size = new System.Drawing.Size(14, 13);
            this.labelX.TabIndex = 1;
            this.labelX.Text = "X";
            // 
            // numericUpDownRetX
            // 
            this.numericUpDownRetX.Location = new System.Drawing.Point(27, 18);
            this.numericUpDownRetX.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.numericUpDownRetX.Name = "numericUpDownRetX";
            this.numericUpDownRetX.Size = new System.Drawing.Size(46, 20);
            this.numericUpDownRetX.TabIndex = 0;
            this.numericUpDownRetX.ValueChanged += new System.EventHandler(this.PosXChanged);
            // 
            // checkBoxShow
            // 
            this.checkBoxShow.AutoSize = true;
            this.checkBoxShow.Location = new System.Drawing.Point(197, 20);
            this.checkBoxShow.Name = "checkBoxShow";
            this.checkBoxShow.Size = new System.Drawing.Size(53, 17);
            this.checkBoxShow.TabIndex = 2;
            this.checkBoxShow.Text = "Show";
            this.checkBoxShow.UseVisualStyleBackColor = true;
            this.checkBoxShow.CheckedChanged += new System.EventHandler(this.ShowChanged);
            // 
            // radioButtonRet2
            // 
            this.radioButtonRet2.AutoSize = true;
            this.radioButtonRet2.Location = new System.Drawing.Point(84, 19);
            this.radioButtonRet2.Name = "radioButtonRet2";
            this.radioButtonRet2.Size = new System.Drawing.Size(67, 17);
            this.radioButtonRet2.TabIndex = 1;
            this.radioButtonRet2.TabStop = true;
            this.radioButtonRet2.Text = "Reticle 2";
            this.radioButtonRet2.UseVisualStyleBackColor = true;
            this.radioButtonRet2.CheckedChanged += new System.EventHandler(this.ReticleSelectChanged);
            // 
            // radioButtonRet1
            // 
            this.radioButtonRet1.AutoSize = true;
            this.radioButtonRet1.Location = new System.Drawing.Point(11, 19);
            this.radioButtonRet1.Name = "radioButtonRet1";
            this.radioButtonRet1.Size = new System.Drawing.Size(67, 17);
            this.radioButtonRet1.TabIndex = 0;
            this.radioButtonRet1.TabStop = true;
            this.radioButtonRet1.Text = "Reticle 1";
            this.radioButtonRet1.UseVisualStyleBackColor = true;
            this.radioButtonRet1.CheckedChanged += new System.EventHandler(this.ReticleSelectChanged);
            // 
            // Reticles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "Reticles";
            this.Size = new System.Drawing.Size(270, 207);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.groupBoxColor.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxLine.ResumeLayout(false);
            this.groupBoxLine.PerformLayout();
            this.groupBoxPos.ResumeLayout(false);
            this.groupBoxPos.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRetY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRetX)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.RadioButton radioButtonRet2;
        private System.Windows.Forms.RadioButton radioButtonRet1;
        private System.Windows.Forms.CheckBox checkBoxShow;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonDashed;
        private System.Windows.Forms.RadioButton radioButtonSolid;
        private System.Windows.Forms.GroupBox groupBoxLine;
        private System.Windows.Forms.RadioButton radioButtonThick;
        private System.Windows.Forms.RadioButton radioButtonThin;
        private System.Windows.Forms.GroupBox groupBoxPos;
        private System.Windows.Forms.Button buttonCenter;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.NumericUpDown numericUpDownRetY;
        private System.Windows.Forms.Label labelX;
        private System.Windows.Forms.NumericUpDown numericUpDownRetX;
        private System.Windows.Forms.GroupBox groupBoxColor;
        private System.Windows.Forms.RadioButton radioButtonWhite;
        private System.Windows.Forms.RadioButton radioButtonG75;
        private System.Windows.Forms.RadioButton radioButtonG50;
        private System.Windows.Forms.RadioButton radioButtonG25;
        private System.Windows.Forms.RadioButton radioButtonBlack;

        private DXMComponent dxmComponent = null;
        private de.belderio.VideoLibrary.Common.KVL_SizeLG lgSizeCtrl = null;
        private de.belderio.VideoLibrary.Common.KVL_Bool lgShow1Ctrl = null;
        private de.belderio.VideoLibrary.Common.KVL_Position lgPos1Ctrl = null;
        private de.belderio.VideoLibrary.Common.KVL_StyleLG lgStyle1Ctrl = null;
        private de.belderio.VideoLibrary.Common.KVL_Bool lgShow2Ctrl = null;
        private de.belderio.VideoLibrary.Common.KVL_Position lgPos2Ctrl = null;
        private de.belderio.VideoLibrary.Common.KVL_StyleLG lgStyle2Ctrl = null;
        private de.belderio.VideoLibrary.Common.KVL_Size imageSizeCtrl = null;
        private de.belderio.VideoLibrary.Common.KVL_Area aoiCtrl = null;
        private de.belderio.VideoLibrary.Common.KVL_String deviceNameCtrl = null;
        private de.belderio.VideoLibrary.Common.KArea currentAoi;
    }
}
