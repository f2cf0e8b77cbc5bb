/*
 * A Windows Forms panel that edits two line-generator reticles of a camera through the property
 * controls a DXMComponent exposes: visibility, position, line style and colour for each line, plus
 * one width shared by both. Assigning Component subscribes to the component's state event. Once
 * the component is initialized, GetControls fetches the controls, subscribes to their
 * PropertyChanged events and runs the Update methods that copy device values into the widgets. The
 * Ret1/Ret2 buttons pick which line the widgets show, and user handlers write straight back to
 * that line's control. Style and colour go through the cached lineStyle and lineColor fields, and
 * currentAoi keeps the last readout area so a new area can rescale visible lines.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Controls;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls.HelperControls;





namespace de.belderio.VideoLibrary.Source.DXM.Controls.LineGenerator
{
    /// <summary>
    /// Add/Edit LineGenerator controls to DXMComponent control.
    /// </summary>
    public class Reticles2 : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Cached colour and style of the selected line. A KStyleLG write always carries both
        /// fields, so LineColorChanged reuses lineStyle and LineStyleChanged reuses lineColor.
        /// UpdateLgStyle reloads both from the device before it checks any button.
        /// </summary>
        private byte lineColor = Convert.ToByte(DXMEnums.ColorsMono.Black);
        private byte lineStyle = Convert.ToByte(DXMEnums.LineStyles.Solid);


        //--------------------------------------------------------
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.GroupBox groupBoxColor;
        private System.Windows.Forms.RadioButton radioButtonWhite;
        private System.Windows.Forms.RadioButton radioButtonG75;
        private System.Windows.Forms.RadioButton radioButtonG50;
        private System.Windows.Forms.RadioButton radioButtonG25;
        private System.Windows.Forms.RadioButton radioButtonBlack;
        private System.Windows.Forms.GroupBox groupBoxMode;
        private System.Windows.Forms.GroupBox groupBoxLine;
        private System.Windows.Forms.RadioButton radioButtonThick;
        private System.Windows.Forms.RadioButton radioButtonThin;
        private System.Windows.Forms.Button buttonCenter;
        private System.Windows.Forms.CheckBox checkBoxShow;
        private System.Windows.Forms.RadioButton radioButtonRet2;
        private System.Windows.Forms.RadioButton radioButtonRet1;
        private System.Windows.Forms.GroupBox groupBoxPosition;
        private System.Windows.Forms.TrackBar trackBarPosY;
        private System.Windows.Forms.TrackBar trackBarPosX;
        private System.Windows.Forms.Label labelPosY;
        private System.Windows.Forms.Label labelPosX;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.RadioButton radioButtonDashed;
        private System.Windows.Forms.RadioButton radioButtonSolid;
        #region DXM Control Interfaces
        private DXMComponent dxmComponent = null;
        /// <summary>
        /// One width control serves both lines; it is read from LineGeneratorSize without a line
        /// index.
        /// </summary>
        private KVL_SizeLG lgSizeCtrl = null;
        /// <summary>
        /// Controls of the first line, fetched with index 0 in GetControls; the second line's set
        /// uses index 1.
        /// </summary>
        private KVL_Bool lgShow1Ctrl = null;
        private KVL_Position lgPos1Ctrl = null;
        private KVL_StyleLG lgStyle1Ctrl = null;

        /// <summary>
        /// Readout area control. Its changes rescale visible line positions in UpdateCurrentAoi,
        /// and CenterClick reads its current area.
        /// </summary>
        private KVL_Area aoiCtrl = null;

        private KVL_Bool lgShow2Ctrl = null;
        private KVL_Position lgPos2Ctrl = null;
        private KVL_StyleLG lgStyle2Ctrl = null;

        /// <summary>
        /// Fetched and cleared with the others but never subscribed; it takes part only in the
        /// all-null test in DxmComponentStateChanged.
        /// </summary>
        private KVL_String deviceNameCtrl = null;
        #endregion


        /// <summary>
        /// Last readout area seen, set in GetControls, UpdateCurrentAoi and CenterClick.
        /// UpdateCurrentAoi treats it as the old area when it computes scale and offset for a new
        /// one.
        /// </summary>
        private KArea currentAoi;
        //--------------------------------------------------------


        public Reticles2()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            radioButtonRet1.Checked = true;
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Reticles2));
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.groupBoxPosition = new System.Windows.Forms.GroupBox();
			this.labelPosY = new System.Windows.Forms.Label();
			this.labelPosX = new System.Windows.Forms.Label();
			this.trackBarPosY = new System.Windows.Forms.TrackBar();
			this.trackBarPosX = new System.Windows.Forms.TrackBar();
			this.buttonCenter = new System.Windows.Forms.Button();
			this.groupBoxColor = new System.Windows.Forms.GroupBox();
			this.radioButtonWhite = new System.Windows.Forms.RadioButton();
			this.radioButtonG75 = new System.Windows.Forms.RadioButton();
			this.radioButtonG50 = new System.Windows.Forms.RadioButton();
			this.radioButtonG25 = new System.Windows.Forms.RadioButton();
			this.radioButtonBlack = new System.Windows.Forms.RadioButton();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBoxMode = new System.Windows.Forms.GroupBox();
			this.radioButtonDashed = new System.Windows.Forms.RadioButton();
			this.radioButtonSolid = new System.Windows.Forms.RadioButton();
			this.groupBoxLine = new System.Windows.Forms.GroupBox();
			this.radioButtonThick = new System.Windows.Forms.RadioButton();
			this.radioButtonThin = new System.Windows.Forms.RadioButton();
			this.radioButtonRet2 = new System.Windows.Forms.RadioButton();
			this.radioButtonRet1 = new System.Windows.Forms.RadioButton();
			this.checkBoxShow = new System.Windows.Forms.CheckBox();
			this.groupBox.SuspendLayout();
			this.groupBoxPosition.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarPosY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarPosX)).BeginInit();
			this.groupBoxColor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBoxMode.SuspendLayout();
			this.groupBoxLine.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.AccessibleDescription = null;
			this.groupBox.AccessibleName = null;
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.BackgroundImage = null;
			this.groupBox.Controls.Add(this.groupBoxPosition);
			this.groupBox.Controls.Add(this.groupBoxColor);
			this.groupBox.Controls.Add(this.groupBoxMode);
			this.groupBox.Controls.Add(this.groupBoxLine);
			this.groupBox.Controls.Add(this.radioButtonRet2);
			this.groupBox.Controls.Add(this.radioButtonRet1);
			this.groupBox.Controls.Add(this.checkBoxShow);
			this.groupBox.Font = null;
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// groupBoxPosition
			// 
			this.groupBoxPosition.AccessibleDescription = null;
			this.groupBoxPosition.AccessibleName = null;
			resources.ApplyResources(this.groupBoxPosition, "groupBoxPosition");
			this.groupBoxPosition.BackgroundImage = null;
			this.groupBoxPosition.Controls.Add(this.labelPosY);
			this.groupBoxPosition.Controls.Add(this.labelPosX);
			this.groupBoxPosition.Controls.Add(this.trackBarPosY);
			this.groupBoxPosition.Controls.Add(this.trackBarPosX);
			this.groupBoxPosition.Controls.Add(this.buttonCenter);
			this.groupBoxPosition.Font = null;
			this.groupBoxPosition.Name = "groupBoxPosition";
			this.groupBoxPosition.TabStop = false;
			// 
			// labelPosY
			// 
			this.labelPosY.AccessibleDescription = null;
			this.labelPosY.AccessibleName = null;
			resources.ApplyResources(this.labelPosY, "labelPosY");
			this.labelPosY.Font = null;
			this.labelPosY.Name = "labelPosY";
			// 
			// labelPosX
			// 
			this.labelPosX.AccessibleDescription = null;
			this.labelPosX.AccessibleName = null;
			resources.ApplyResources(this.labelPosX, "labelPosX");
			this.labelPosX.Font = null;
			this.labelPosX.Name = "labelPosX";
			// 
			// trackBarPosY
			// 
			this.trackBarPosY.AccessibleDescription = null;
			this.trackBarPosY.AccessibleName = null;
			resources.ApplyResources(this.trackBarPosY, "trackBarPosY");
			this.trackBarPosY.BackgroundImage = null;
			this.trackBarPosY.Font = null;
			this.trackBarPosY.Maximum = 10000;
			this.trackBarPosY.Name = "trackBarPosY";
			this.trackBarPosY.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarPosY.ValueChanged += new System.EventHandler(this.PosYChanged);
			// 
			// trackBarPosX
			// 
			this.trackBarPosX.AccessibleDescription = null;
			this.trackBarPosX.AccessibleName = null;
			resources.ApplyResources(this.trackBarPosX, "trackBarPosX");
			this.trackBarPosX.BackgroundImage = null;
			this.trackBarPosX.Font = null;
			this.trackBarPosX.Maximum = 10000;
			this.trackBarPosX.Name = "trackBarPosX";
			this.trackBarPosX.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarPosX.ValueChanged += new System.EventHandler(this.PosXChanged);
			// 
			// buttonCenter
			// 
			this.buttonCenter.AccessibleDescription = null;
			this.buttonCenter.AccessibleName = null;
			resources.ApplyResources(this.buttonCenter, "buttonCenter");
			this.buttonCenter.BackgroundImage = null;
			this.buttonCenter.Font = null;
			this.buttonCenter.Name = "buttonCenter";
			this.buttonCenter.UseVisualStyleBackColor = true;
			this.buttonCenter.Click += new System.EventHandler(this.CenterClick);
			// 
			// groupBoxColor
			// 
			this.groupBoxColor.AccessibleDescription = null;
			this.groupBoxColor.AccessibleName = null;
			resources.ApplyResources(this.groupBoxColor, "groupBoxColor");
			this.groupBoxColor.BackgroundImage = null;
			this.groupBoxColor.Controls.Add(this.radioButtonWhite);
			this.groupBoxColor.Controls.Add(this.radioButtonG75);
			this.groupBoxColor.Controls.Add(this.radioButtonG50);
			this.groupBoxColor.Controls.Add(this.radioButtonG25);
			this.groupBoxColor.Controls.Add(this.radioButtonBlack);
			this.groupBoxColor.Controls.Add(this.pictureBox5);
			this.groupBoxColor.Controls.Add(this.pictureBox4);
			this.groupBoxColor.Controls.Add(this.pictureBox3);
			this.groupBoxColor.Controls.Add(this.pictureBox2);
			this.groupBoxColor.Controls.Add(this.pictureBox1);
			this.groupBoxColor.Font = null;
			this.groupBoxColor.Name = "groupBoxColor";
			this.groupBoxColor.TabStop = false;
			// 
			// radioButtonWhite
			// 
			this.radioButtonWhite.AccessibleDescription = null;
			this.radioButtonWhite.AccessibleName = null;
			resources.ApplyResources(this.radioButtonWhite, "radioButtonWhite");
			this.radioButtonWhite.BackColor = System.Drawing.Color.White;
			this.radioButtonWhite.BackgroundImage = null;
			this.radioButtonWhite.Font = null;
			this.radioButtonWhite.ForeColor = System.Drawing.Color.Black;
			this.radioButtonWhite.Name = "radioButtonWhite";
			this.radioButtonWhite.TabStop = true;
			this.radioButtonWhite.UseVisualStyleBackColor = false;
			this.radioButtonWhite.CheckedChanged += new System.EventHandler(this.LineColorChanged);
			// 
			// radioButtonG75
			// 
			this.radioButtonG75.AccessibleDescription = null;
			this.radioButtonG75.AccessibleName = null;
			resources.ApplyResources(this.radioButtonG75, "radioButtonG75");
			this.radioButtonG75.BackColor = System.Drawing.Color.LightGray;
			this.radioButtonG75.BackgroundImage = null;
			this.radioButtonG75.Font = null;
			this.radioButtonG75.ForeColor = System.Drawing.Color.Black;
			this.radioButtonG75.Name = "radioButtonG75";
			this.radioButtonG75.TabStop = true;
			this.radioButtonG75.UseVisualStyleBackColor = false;
			this.radioButtonG75.CheckedChanged += new System.EventHandler(this.LineColorChanged);
			// 
			// radioButtonG50
			// 
			this.radioButtonG50.AccessibleDescription = null;
			this.radioButtonG50.AccessibleName = null;
			resources.ApplyResources(this.radioButtonG50, "radioButtonG50");
			this.radioButtonG50.BackColor = System.Drawing.Color.DarkGray;
			this.radioButtonG50.BackgroundImage = null;
			this.radioButtonG50.Font = null;
			this.radioButtonG50.ForeColor = System.Drawing.Color.White;
			this.radioButtonG50.Name = "radioButtonG50";
			this.radioButtonG50.TabStop = true;
			this.radioButtonG50.UseVisualStyleBackColor = false;
			this.radioButtonG50.CheckedChanged += new System.EventHandler(this.LineColorChanged);
			// 
			// radioButtonG25
			// 
			this.radioButtonG25.AccessibleDescription = null;
			this.radioButtonG25.AccessibleName = null;
			resources.ApplyResources(this.radioButtonG25, "radioButtonG25");
			this.radioButtonG25.BackColor = System.Drawing.Color.DimGray;
			this.radioButtonG25.BackgroundImage = null;
			this.radioButtonG25.Font = null;
			this.radioButtonG25.ForeColor = System.Drawing.Color.White;
			this.radioButtonG25.Name = "radioButtonG25";
			this.radioButtonG25.TabStop = true;
			this.radioButtonG25.UseVisualStyleBackColor = false;
			this.radioButtonG25.CheckedChanged += new System.EventHandler(this.LineColorChanged);
			// 
			// radioButtonBlack
			// 
			this.radioButtonBlack.AccessibleDescription = null;
			this.radioButtonBlack.AccessibleName = null;
			resources.ApplyResources(this.radioButtonBlack, "radioButtonBlack");
			this.radioButtonBlack.BackColor = System.Drawing.Color.Black;
			this.radioButtonBlack.BackgroundImage = null;
			this.radioButtonBlack.Font = null;
			this.radioButtonBlack.ForeColor = System.Drawing.Color.White;
			this.radioButtonBlack.Name = "radioButtonBlack";
			this.radioButtonBlack.TabStop = true;
			this.radioButtonBlack.UseVisualStyleBackColor = false;
			this.radioButtonBlack.CheckedChanged += new System.EventHandler(this.LineColorChanged);
			// 
			// pictureBox5
			// 
			this.pictureBox5.AccessibleDescription = null;
			this.pictureBox5.AccessibleName = null;
			resources.ApplyResources(this.pictureBox5, "pictureBox5");
			this.pictureBox5.BackgroundImage = null;
			this.pictureBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox5.Font = null;
			this.pictureBox5.ImageLocation = null;
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.TabStop = false;
			// 
			// pictureBox4
			// 
			this.pictureBox4.AccessibleDescription = null;
			this.pictureBox4.AccessibleName = null;
			resources.ApplyResources(this.pictureBox4, "pictureBox4");
			this.pictureBox4.BackgroundImage = null;
			this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox4.Font = null;
			this.pictureBox4.ImageLocation = null;
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.TabStop = false;
			// 
			// pictureBox3
			// 
			this.pictureBox3.AccessibleDescription = null;
			this.pictureBox3.AccessibleName = null;
			resources.ApplyResources(this.pictureBox3, "pictureBox3");
			this.pictureBox3.BackgroundImage = null;
			this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox3.Font = null;
			this.pictureBox3.ImageLocation = null;
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.AccessibleDescription = null;
			this.pictureBox2.AccessibleName = null;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.BackgroundImage = null;
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox2.Font = null;
			this.pictureBox2.ImageLocation = null;
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.AccessibleDescription = null;
			this.pictureBox1.AccessibleName = null;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackgroundImage = null;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Font = null;
			this.pictureBox1.ImageLocation = null;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// groupBoxMode
			// 
			this.groupBoxMode.AccessibleDescription = null;
			this.groupBoxMode.AccessibleName = null;
			resources.ApplyResources(this.groupBoxMode, "groupBoxMode");
			this.groupBoxMode.BackgroundImage = null;
			this.groupBoxMode.Controls.Add(this.radioButtonDashed);
			this.groupBoxMode.Controls.Add(this.radioButtonSolid);
			this.groupBoxMode.Font = null;
			this.groupBoxMode.Name = "groupBoxMode";
			this.groupBoxMode.TabStop = false;
			// 
			// radioButtonDashed
			// 
			this.radioButtonDashed.AccessibleDescription = null;
			this.radioButtonDashed.AccessibleName = null;
			resources.ApplyResources(this.radioButtonDashed, "radioButtonDashed");
			this.radioButtonDashed.BackgroundImage = null;
			this.radioButtonDashed.Font = null;
			this.radioButtonDashed.Name = "radioButtonDashed";
			this.radioButtonDashed.TabStop = true;
			this.radioButtonDashed.UseVisualStyleBackColor = true;
			this.radioButtonDashed.CheckedChanged += new System.EventHandler(this.LineStyleChanged);
			// 
			// radioButtonSolid
			// 
			this.radioButtonSolid.AccessibleDescription = null;
			this.radioButtonSolid.AccessibleName = null;
			resources.ApplyResources(this.radioButtonSolid, "radioButtonSolid");
			this.radioButtonSolid.BackgroundImage = null;
			this.radioButtonSolid.Font = null;
			this.radioButtonSolid.Name = "radioButtonSolid";
			this.radioButtonSolid.TabStop = true;
			this.radioButtonSolid.UseVisualStyleBackColor = true;
			this.radioButtonSolid.CheckedChanged += new System.EventHandler(this.LineStyleChanged);
			// 
			// groupBoxLine
			// 
			this.groupBoxLine.AccessibleDescription = null;
			this.groupBoxLine.AccessibleName = null;
			resources.ApplyResources(this.groupBoxLine, "groupBoxLine");
			this.groupBoxLine.BackgroundImage = null;
			this.groupBoxLine.Controls.Add(this.radioButtonThick);
			this.groupBoxLine.Controls.Add(this.radioButtonThin);
			this.groupBoxLine.Font = null;
			this.groupBoxLine.Name = "groupBoxLine";
			this.groupBoxLine.TabStop = false;
			// 
			// radioButtonThick
			// 
			this.radioButtonThick.AccessibleDescription = null;
			this.radioButtonThick.AccessibleName = null;
			resources.ApplyResources(this.radioButtonThick, "radioButtonThick");
			this.radioButtonThick.BackgroundImage = null;
			this.radioButtonThick.Font = null;
			this.radioButtonThick.Name = "radioButtonThick";
			this.radioButtonThick.TabStop = true;
			this.radioButtonThick.UseVisualStyleBackColor = true;
			this.radioButtonThick.CheckedChanged += new System.EventHandler(this.LineThicknessChanged);
			// 
			// radioButtonThin
			// 
			this.radioButtonThin.AccessibleDescription = null;
			this.radioButtonThin.AccessibleName = null;
			resources.ApplyResources(this.radioButtonThin, "radioButtonThin");
			this.radioButtonThin.BackgroundImage = null;
			this.radioButtonThin.Font = null;
			this.radioButtonThin.Name = "radioButtonThin";
			this.radioButtonThin.TabStop = true;
			this.radioButtonThin.UseVisualStyleBackColor = true;
			this.radioButtonThin.CheckedChanged += new System.EventHandler(this.LineThicknessChanged);
			// 
			// radioButtonRet2
			// 
			this.radioButtonRet2.AccessibleDescription = null;
			this.radioButtonRet2.AccessibleName = null;
			resources.ApplyResources(this.radioButtonRet2, "radioButtonRet2");
			this.radioButtonRet2.BackgroundImage = null;
			this.radioButtonRet2.Font = null;
			this.radioButtonRet2.Name = "radioButtonRet2";
			this.radioButtonRet2.TabStop = true;
			this.radioButtonRet2.UseVisualStyleBackColor = true;
			this.radioButtonRet2.CheckedChanged += new System.EventHandler(this.ReticleSelectChanged);
			// 
			// radioButtonRet1
			// 
			this.radioButtonRet1.AccessibleDescription = null;
			this.radioButtonRet1.AccessibleName = null;
			resources.ApplyResources(this.radioButtonRet1, "radioButtonRet1");
			this.radioButtonRet1.BackgroundImage = null;
			this.radioButtonRet1.Font = null;
			this.radioButtonRet1.Name = "radioButtonRet1";
			this.radioButtonRet1.TabStop = true;
			this.radioButtonRet1.UseVisualStyleBackColor = true;
			this.radioButtonRet1.CheckedChanged += new System.EventHandler(this.ReticleSelectChanged);
			// 
			// checkBoxShow
			// 
			this.checkBoxShow.AccessibleDescription = null;
			this.checkBoxShow.AccessibleName = null;
			resources.ApplyResources(this.checkBoxShow, "checkBoxShow");
			this.checkBoxShow.BackgroundImage = null;
			this.checkBoxShow.Font = null;
			this.checkBoxShow.Name = "checkBoxShow";
			this.checkBoxShow.UseVisualStyleBackColor = true;
			this.checkBoxShow.CheckedChanged += new System.EventHandler(this.ShowChanged);
			// 
			// Reticles2
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.groupBox);
			this.Font = null;
			this.Name = "Reticles2";
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.groupBoxPosition.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBarPosY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarPosX)).EndInit();
			this.groupBoxColor.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBoxMode.ResumeLayout(false);
			this.groupBoxMode.PerformLayout();
			this.groupBoxLine.ResumeLayout(false);
			this.groupBoxLine.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

        #region Event Handling
        /// <summary>
        /// Registered on the shared width control in GetControls; refreshes the Thin/Thick buttons
        /// from the device.
        /// </summary>
        public void LgSizeChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if(lgSizeCtrl != null)
            {
                UpdateLgSize();
            }
        }
        /// <summary>
        /// Registered on both lines' show controls. It refreshes only when the line-1 show control
        /// exists, and UpdateLgShow then reads whichever line is selected.
        /// </summary>
        public void LgShowChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if(lgShow1Ctrl != null)
            {
                UpdateLgShow();
            }
        } 
        /// <summary>
        /// Registered on both lines' position controls, guarded by the line-1 control; UpdateLgPos
        /// reads the selected line.
        /// </summary>
        public void LgPosChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if(lgPos1Ctrl != null)
            {
                UpdateLgPos();
            }
        }
        /// <summary>
        /// Registered on both lines' style controls, guarded by the line-1 control; UpdateLgStyle
        /// reads the selected line.
        /// </summary>
        public void LgStyleChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if(lgStyle1Ctrl != null)
            {
                UpdateLgStyle();
            }
        }        
        /// <summary>
        /// Rescaling needs the area control and both position controls, since UpdateCurrentAoi
        /// reads line-1 limits and may write to either line.
        /// </summary>
        public void CurrentAoiChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if( aoiCtrl != null && lgPos1Ctrl != null && lgPos2Ctrl != null )
            {
                UpdateCurrentAoi();
            }
        }
        #endregion
		
		
		#region DXM methods

        /// <summary>
        /// Update line size
        /// </summary>
        private void UpdateLgSize()
        {
            KSizeLG configSize = lgSizeCtrl.Current;

            // Width 0 selects Thin, and every other value, whether 1 to 4 or anything above,
            // selects Thick. Checking a button raises LineThicknessChanged, which writes only when
            // the button's kind differs from the device width, so a width of 3 shown as Thick
            // stays 3.
            switch( Convert.ToInt32(configSize.width) ) 
            {
                case 0 :        // thin
                    radioButtonThin.Checked = true;
                    break;

                case 1 :        // tick
                case 2 :
                case 3 :
                case 4 :
                    radioButtonThick.Checked = true;
                    break;                    

                default :       // Thick as default
                    radioButtonThick.Checked = true;
                    break;				
            }

            // Both buttons follow the width control's Enabled flag.
            radioButtonThick.Enabled = lgSizeCtrl.Enabled;
            radioButtonThin.Enabled = lgSizeCtrl.Enabled;
        }

        /// <summary>
        /// Udpdate style of lines
        /// </summary>
        private void UpdateLgStyle()
        {
            KStyleLG configStyle;

            bool enabled = true;
            // The selected line decides which style control is read and whose Enabled flag later
            // applies to all seven style and colour buttons.
            if (radioButtonRet1.Checked)
            {
                configStyle = lgStyle1Ctrl.Current;
                enabled = lgStyle1Ctrl.Enabled;
            }
            else
            {
                configStyle = lgStyle2Ctrl.Current;
                enabled = lgStyle2Ctrl.Enabled;
            }

            //Set lineStyle and lineColor before the buttons, whose handlers send both
            lineStyle = configStyle.style;
            lineColor = configStyle.color;

			// Unknown style values show as Solid. A button raises LineStyleChanged only when its
			// state changes, and that handler then writes the style, with the freshly loaded
			// lineColor, back to the selected line.
			switch( Convert.ToInt32(configStyle.style) )
            {
                case (int)DXMEnums.LineStyles.Solid:
                    radioButtonSolid.Checked = true;
                    break;

					
				case (int)DXMEnums.LineStyles.Dashed:
                    radioButtonDashed.Checked = true;
                    break;				

                default :       // Solid as default
                    radioButtonSolid.Checked = true;
                    break;				
            }

            //change color of radiobuttons if color camera is chosen
            if (dxmComponent.BaseCameraControl.IsColorCamera)
            {
                // On a colour camera the three middle buttons show red, green and blue instead of
                // grays. The values they send stay Gray25, Gray50 and Gray75.
                radioButtonG25.BackColor = System.Drawing.Color.Red;
                radioButtonG50.BackColor = System.Drawing.Color.Green;
                radioButtonG75.BackColor = System.Drawing.Color.Blue;
            }
            else
            {
                radioButtonG25.BackColor = System.Drawing.Color.DimGray;
                radioButtonG50.BackColor = System.Drawing.Color.DarkGray;
                radioButtonG75.BackColor = System.Drawing.Color.LightGray;
            }

			// Colour values outside the five known ones show as Black. As with style, a changed
			// button state raises LineColorChanged, which writes the colour with the cached
			// lineStyle.
			switch( Convert.ToInt32(configStyle.color))
            {
                case (int)DXMEnums.ColorsMono.Black:
                    radioButtonBlack.Checked = true;
                    break;

					
				case (int)DXMEnums.ColorsMono.Gray25:		// dark gray
                    radioButtonG25.Checked = true;
                    break;	
			
				case (int)DXMEnums.ColorsMono.Gray50:		// gray
                    radioButtonG50.Checked = true;
                    break;

                case (int)DXMEnums.ColorsMono.Gray75:         // light gray
                    radioButtonG75.Checked = true;
                    break;
					
				case (int)DXMEnums.ColorsMono.White:
                    radioButtonWhite.Checked = true;
                    break;	

                default :       // Black as default
                    radioButtonBlack.Checked = true;
                    break;				
            }

            radioButtonBlack.Enabled = enabled;
            radioButtonG25.Enabled = enabled;
            radioButtonG50.Enabled = enabled;
            radioButtonG75.Enabled = enabled;
            radioButtonWhite.Enabled = enabled;
            radioButtonSolid.Enabled = enabled;
            radioButtonDashed.Enabled = enabled;
        }
        
        /// <summary>
        /// Update positions of lines
        /// </summary>
        private void UpdateLgPos()
        {
            // The selected line supplies the position, the limits and the Enabled flag for both
            // bars and the centre button.
            KPosition configPos, configMin, configMax;
            if (radioButtonRet1.Checked)
            {
                configPos = lgPos1Ctrl.Current;
                configMin = lgPos1Ctrl.Min;
                configMax = lgPos1Ctrl.Max;
                trackBarPosX.Enabled = lgPos1Ctrl.Enabled;
                trackBarPosY.Enabled = lgPos1Ctrl.Enabled;
                buttonCenter.Enabled = lgPos1Ctrl.Enabled;
            }
            else
            {
                configPos = lgPos2Ctrl.Current;
                configMin = lgPos2Ctrl.Min;
                configMax = lgPos2Ctrl.Max;
                trackBarPosX.Enabled = lgPos2Ctrl.Enabled;
                trackBarPosY.Enabled = lgPos2Ctrl.Enabled;
                buttonCenter.Enabled = lgPos2Ctrl.Enabled;
            }

            // Minimum is set before Maximum on each bar, so the bars then span the device's
            // coordinate limits.
            trackBarPosX.Minimum = configMin.x;
            trackBarPosY.Minimum = configMin.y;
            trackBarPosX.Maximum = configMax.x;
            trackBarPosY.Maximum = configMax.y;

            // Positions outside the limits are pulled to the nearest limit before they reach the
            // bars, because a TrackBar throws when Value lies outside Minimum..Maximum. Example:
            // limits 0..1000 and x = 1200 give 1000.
            if (configPos.x < trackBarPosX.Minimum)
            {
                configPos.x = trackBarPosX.Minimum;
            }
            else if (configPos.x >= trackBarPosX.Maximum)
            {
                configPos.x = trackBarPosX.Maximum;
            }

            if (configPos.y < trackBarPosY.Minimum)
            {
                configPos.y = trackBarPosY.Minimum;
            }
            else if (configPos.y >= trackBarPosY.Maximum)
            {
                configPos.y = trackBarPosY.Maximum;
            }

            // Setting a bar's Value to a new number raises ValueChanged, so SetNewLinePos sends
            // the position back once for each changed bar. The X bar is set first, so its write
            // carries the Y bar's earlier value.
            trackBarPosX.Value = configPos.x;
            // The Y bar runs inverted. With limits 0..1000 and y = 200 the bar is set to 800, and
            // SetNewLinePos reverses this as Maximum minus Value.
            trackBarPosY.Value = configMax.y - configPos.y;
            // The labels show device coordinates, not bar values.
            labelPosX.Text = configPos.x.ToString();
            labelPosY.Text = configPos.y.ToString();
        }

        /// <summary>
        /// Update current visible area on grabber
        /// </summary>
        private void UpdateCurrentAoi()
        {
            // The previous area, whose widths divide the new ones below.
            KArea aoiOld = currentAoi;

            // Width is end minus start plus one, so it is zero only when end is one below start.
            // Moving end to start plus one makes the width 2 and keeps the divisor below from
            // being zero.
            if (aoiOld.end.x - aoiOld.start.x + 1 == 0)
            {
                aoiOld.end.x = aoiOld.start.x + 1;
            }

            if (aoiOld.end.y - aoiOld.start.y + 1 == 0)
            {
                aoiOld.end.y = aoiOld.start.y + 1;
            }

            if (aoiCtrl == null)
            {
                MessageBox.Show("No ROA control");
                return;
            }

            // The new area becomes the baseline for the next change.
            currentAoi = aoiCtrl.Current;

            // Scale is new width over old width, and offset is how far the start moved. Example:
            // old x 0..999 (width 1000) and new x 200..699 (width 500) give faktorX 0.5 and
            // xOffset 200.
            double faktorX = Convert.ToDouble(currentAoi.end.x - currentAoi.start.x + 1) / Convert.ToDouble(aoiOld.end.x - aoiOld.start.x + 1);
            double faktorY = Convert.ToDouble(currentAoi.end.y - currentAoi.start.y + 1) / Convert.ToDouble(aoiOld.end.y - aoiOld.start.y + 1);

            int xOffset = currentAoi.start.x - aoiOld.start.x;
            int yOffset = currentAoi.start.y - aoiOld.start.y;

            // Both lines are clamped to the first line's limits, and the bars take those limits as
            // well.
            KPosition configMin = lgPos1Ctrl.Min;
            KPosition configMax = lgPos1Ctrl.Max;
            trackBarPosX.Minimum = configMin.x;
            trackBarPosY.Minimum = configMin.y;
            trackBarPosX.Maximum = configMax.x;
            trackBarPosY.Maximum = configMax.y;

            int x = 0;
            int y = 0; 

            // Only visible lines are moved. A hidden line, or one without a show control, keeps
            // coordinates that belonged to the previous area.
            if (lgShow1Ctrl != null && lgShow1Ctrl.Current)
            {
                KPosition configPos = lgPos1Ctrl.Current;

                // New x is (old x minus offset) times scale, rounded by Convert.ToInt32 to the
                // nearest integer, with halves going to the even one. With the numbers above, x
                // 600 becomes (600 - 200) * 0.5 = 200, while x 100 gives -50 and is clamped to the
                // minimum.
                x = Convert.ToInt32(configPos.x * faktorX - xOffset * faktorX);
                if (x < configMin.x)
                {
                    x = configMin.x;
                }
                else if(x > configMax.x)
                {
                    x = configMax.x;
                }

                y = Convert.ToInt32(configPos.y * faktorY - yOffset * faktorY);
                if (y < configMin.y)
                {
                    y = configMin.y;
                }
                else if(y > configMax.y)
                {
                    y = configMax.y;
                }

                configPos.x = x;
                configPos.y = y;

                // The result goes only to the device control; the bars and labels are not set
                // here.
                lgPos1Ctrl.Current = configPos;
            }

            if (lgShow2Ctrl != null && lgShow2Ctrl.Current)
            {
                // The second line uses the same arithmetic and the line-1 limits.
                KPosition configPos = lgPos2Ctrl.Current;

                x = Convert.ToInt32(configPos.x * faktorX - xOffset * faktorX);
                if (x < configMin.x)
                {
                    x = configMin.x;
                }
                else if (x > configMax.x)
                {
                    x = configMax.x;
                }

                y = Convert.ToInt32(configPos.y * faktorY - yOffset * faktorY);
                if (y < configMin.y)
                {
                    y = configMin.y;
                }
                else if (y > configMax.y)
                {
                    y = configMax.y;
                }

                configPos.x = x;
                configPos.y = y;

                lgPos2Ctrl.Current = configPos;
            }

        }

        /// <summary>
        /// Show chooesen reticle
        /// </summary>
        private void UpdateLgShow()
        {
            // A line without a show control leaves the check box as it is and cannot be selected.
            if (radioButtonRet1.Checked && lgShow1Ctrl != null)
            {
                checkBoxShow.Checked = lgShow1Ctrl.Current;
                checkBoxShow.Enabled = lgShow1Ctrl.Enabled;
            }
            else if (!radioButtonRet1.Checked && lgShow2Ctrl != null)
            {
                checkBoxShow.Checked = lgShow2Ctrl.Current;
                checkBoxShow.Enabled = lgShow2Ctrl.Enabled;
            }

            // Each line's button is enabled only when that line has a show control and that
            // control is enabled, so a line without one cannot be picked.
            radioButtonRet1.Enabled = lgShow1Ctrl != null && lgShow1Ctrl.Enabled;
            radioButtonRet2.Enabled = lgShow2Ctrl != null && lgShow2Ctrl.Enabled;
        }

        #endregion
        //--------------------------------------------------------



        [ToolboxItem(true)]
        public DXMComponent Component
        {
            get
            {
                return dxmComponent;
            }
            set
            {
                // Every assignment of a non-null component adds a ComponentState subscription. If
                // the component is already initialized the controls are fetched at once; otherwise
                // the fetch waits until DxmComponentStateChanged sees an initialized state.
                dxmComponent = value;

                if (dxmComponent != null)
                {
                    dxmComponent.ComponentState += new ComponentStateEventHandler(DxmComponentStateChanged);
                    if (dxmComponent.Initialized)
                    {
                        GetControls();
                    }
                }
            }
        }

        /// <summary>
        /// Get all need control from DXMComponents and register for change events
        /// </summary>
        private void GetControls()
        {
            // If the camera control is null nothing is fetched and the fields stay null, so a
            // later initialized event tries again.
            DXMBaseControl baseControl = dxmComponent.BaseCameraControl;
            if (baseControl != null)
            {
                lgSizeCtrl = baseControl.LineGeneratorSize;

                // A null result here leaves that feature's widgets to the disabling steps further
                // down.
                lgShow1Ctrl = baseControl.LineGeneratorShow(0);
                lgPos1Ctrl = baseControl.LineGeneratorPosition(0);
                lgStyle1Ctrl = baseControl.LineGeneratorStyle(0);

                lgShow2Ctrl = baseControl.LineGeneratorShow(1);
                lgPos2Ctrl = baseControl.LineGeneratorPosition(1);
                lgStyle2Ctrl = baseControl.LineGeneratorStyle(1);

                aoiCtrl = baseControl.ReadoutArea;
                deviceNameCtrl = baseControl.DeviceName;

                // Each control is subscribed first and then copied into the widgets. Without a
                // width control both width buttons are disabled.
                if (lgSizeCtrl != null)
                {
                    lgSizeCtrl.PropertyChanged += new KVL_PropertyEventHandler(LgSizeChangedEvent);
                    UpdateLgSize();
                }
                else
                {
                    radioButtonThin.Enabled = false;
                    radioButtonThick.Enabled = false;
                }

                #region Controls for ROI #1
                if (lgShow1Ctrl != null)
                {
                    lgShow1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgShowChangedEvent);
                    UpdateLgShow();
                }

                if (lgPos1Ctrl != null)
                {
                    lgPos1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgPosChangedEvent);
                    UpdateLgPos();
                }

                if (lgStyle1Ctrl != null)
                {
                    lgStyle1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgStyleChangedEvent);
                    UpdateLgStyle();
                }


                if (lgShow2Ctrl != null)
                {
                    lgShow2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgShowChangedEvent);
                    UpdateLgShow();
                }

                if (lgPos2Ctrl != null)
                {
                    lgPos2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgPosChangedEvent);
                    UpdateLgPos();
                }

                if (lgStyle2Ctrl != null)
                {
                    lgStyle2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(LgStyleChangedEvent);
                    UpdateLgStyle();
                }

                // These run after the Update calls. When neither line has a given control, the
                // related widgets therefore end disabled, whatever the updates set.
                if (lgPos1Ctrl == null && lgPos2Ctrl == null)
                {
                    trackBarPosX.Enabled = false;
                    trackBarPosY.Enabled = false;
                    buttonCenter.Enabled = false;
                }

                if (lgShow1Ctrl == null && lgShow2Ctrl == null)
                {
                    checkBoxShow.Enabled = false;
                }

                if (lgStyle1Ctrl == null && lgStyle2Ctrl == null)
                {
                    radioButtonSolid.Enabled = false;
                    radioButtonDashed.Enabled = false;

                    radioButtonBlack.Enabled = false;
                    radioButtonG25.Enabled = false;
                    radioButtonG50.Enabled = false;
                    radioButtonG75.Enabled = false;
                    radioButtonWhite.Enabled = false;
                }
                #endregion

                #region ROA/AOI control
                if (aoiCtrl != null)
                {
                    aoiCtrl.PropertyChanged += new KVL_PropertyEventHandler(CurrentAoiChangedEvent);
                    // Baseline area for the first rescale in UpdateCurrentAoi; without an area
                    // control currentAoi keeps its default.
                    currentAoi = aoiCtrl.Current;
                }
                #endregion
            }
        }

        /// <summary>
        /// Reaction on component state change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DxmComponentStateChanged(object sender, ComponentStateEventArgs e)
        {
            if (e.initialized)
            {
                // An initialized event fetches controls only when every cached control is null, so
                // a repeated event does not subscribe the handlers twice.
                if (lgSizeCtrl == null && lgShow1Ctrl == null && lgPos1Ctrl == null &&
                    lgStyle1Ctrl == null && lgShow2Ctrl == null && lgPos2Ctrl == null &&
                    lgStyle2Ctrl == null && aoiCtrl == null && deviceNameCtrl == null && dxmComponent != null)
                {
                    GetControls();
                }
            }
            else
            {
                // When the component is no longer initialized, each PropertyChanged handler is
                // removed. A new delegate for the same method and object compares equal, so -=
                // removes the earlier subscription. All cached controls are then cleared so the
                // next initialized event fetches them afresh.
                if (lgSizeCtrl != null)
                {
                    lgSizeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(LgSizeChangedEvent);
                }

                #region Controls for ROI #1
                if (lgShow1Ctrl != null)
                {
                    lgShow1Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgShowChangedEvent);
                }

                if (lgPos1Ctrl != null)
                {
                    lgPos1Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgPosChangedEvent);
                }

                if (lgStyle1Ctrl != null)
                {
                    lgStyle1Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgStyleChangedEvent);
                }

                if (lgShow2Ctrl != null)
                {
                    lgShow2Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgShowChangedEvent);
                }

                if (lgPos2Ctrl != null)
                {
                    lgPos2Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgPosChangedEvent);
                }

                if (lgStyle2Ctrl != null)
                {
                    lgStyle2Ctrl.PropertyChanged -= new KVL_PropertyEventHandler(LgStyleChangedEvent);
                }
                #endregion

                if (aoiCtrl != null)
                {
                    aoiCtrl.PropertyChanged -= new KVL_PropertyEventHandler(CurrentAoiChangedEvent);
                }

                lgSizeCtrl = null;
                lgShow1Ctrl = null;
                lgPos1Ctrl = null;
                lgStyle1Ctrl = null;

                lgShow2Ctrl = null;
                lgPos2Ctrl = null;
                lgStyle2Ctrl = null;

                aoiCtrl = null;
                deviceNameCtrl = null;
            }
        }

		#region User actions
        private void PosXChanged(object sender, EventArgs e)
        {
            // Both bars end in SetNewLinePos, whether the user moved them or code set Value.
            SetNewLinePos();
        }

        private void PosYChanged(object sender, EventArgs e)
        {
            SetNewLinePos();
        }

        /// <summary>
        /// This uses the current readout area and does nothing without aoiCtrl.
        /// </summary>
        private void CenterClick(object sender, EventArgs e)
        {
            if (aoiCtrl == null)
            {
                return;
            }

            // get window coords
            currentAoi = aoiCtrl.Current;

            // The bar range becomes relative to the area: Maximum is end minus start, and Minimum
            // is left as it was. Example: area x 0..1000 gives Maximum 1000 and Value 500.
            trackBarPosX.Maximum = currentAoi.end.x - currentAoi.start.x;
            trackBarPosY.Maximum = currentAoi.end.y - currentAoi.start.y;
            // A changed Value raises ValueChanged, so SetNewLinePos sends the centre to the
            // selected line. For Y it sends Maximum minus Value, which for 0..1000 is 500.
            trackBarPosX.Value = (currentAoi.end.x - currentAoi.start.x) / 2;
            trackBarPosY.Value = (currentAoi.end.y - currentAoi.start.y) / 2;
            labelPosX.Text = ((currentAoi.end.x - currentAoi.start.x) / 2).ToString();
            labelPosY.Text = ((currentAoi.end.y - currentAoi.start.y) / 2).ToString();
        }

        /// <summary>
        /// Set new values to show lines
        /// </summary>
        private void ShowChanged(object sender, EventArgs e)
        {
            // Only checkBoxShow is wired to this handler.
            CheckBox cb = sender as CheckBox;

            if (radioButtonRet1.Checked)
            {
                // The show state goes to the control of the selected line, if it has one. Changing
                // checkBoxShow from UpdateLgShow also comes here and writes back the same value.
                if (lgShow1Ctrl != null)
                    lgShow1Ctrl.Current = cb.Checked;
            }
            else if (lgShow2Ctrl != null)
            {
                lgShow2Ctrl.Current = cb.Checked;
            }
        }

        /// <summary>
        /// Function is called if another reticle is chosen 
        /// </summary>
        private void ReticleSelectChanged(object sender, EventArgs e)
        {
            // Both reticle buttons are wired here. A switch raises the event on the button being
            // cleared and on the one being checked, and only the checked one refreshes.
            RadioButton rb = sender as RadioButton;

            if (rb.Checked)
            {
                // Each per-line view refreshes only when both lines have that control; width is
                // shared, so one control is enough for it.
                if (lgShow1Ctrl != null && lgShow2Ctrl != null)
                {
                    UpdateLgShow();
                }

                if (lgPos1Ctrl != null && lgPos2Ctrl != null)
                {
                    UpdateLgPos();
                }

                if( lgSizeCtrl != null)
                {
                    UpdateLgSize();
                }

                if (lgStyle1Ctrl != null && lgStyle2Ctrl != null)
                {
                    UpdateLgStyle();
                }
            }
        }

        /// <summary>
        /// Set new values to line width
        /// </summary>
        private void LineThicknessChanged(object sender, EventArgs e)
        {
            if (lgSizeCtrl != null)
            {
                RadioButton rb = sender as RadioButton;

                // A button checked for the kind of width the device already has, as UpdateLgSize
                // does, writes nothing, so a device width of 2 to 4 stays.
                if (rb.Checked && (lgSizeCtrl.Current.width == 0) != (rb == radioButtonThin))
                {
                    KSizeLG config = new KSizeLG();

                    if (rb == radioButtonThin)
                    {
                        // Thick always writes width 1, so a larger width read from the device is
                        // replaced once the user picks Thin and then Thick again.
                        config.width = 0;
                    }
                    else if (rb == radioButtonThick)
                    {
                        config.width = 1;
                    }

                    // Length is always sent as 0 together with the width.
                    config.length = 0;
                    lgSizeCtrl.Current = config;
                }
            }
        }

        /// <summary>
        /// Set new values to line style
        /// </summary>
        private void LineStyleChanged(object sender, EventArgs e)
        {
            // Style writes need both lines' style controls.
            if (lgStyle1Ctrl != null && lgStyle2Ctrl != null)
            {

                RadioButton rb = sender as RadioButton;

                if (rb.Checked)
                {
                    KStyleLG config = new KStyleLG();

                    // The colour comes from the cached lineColor, so a style change keeps the
                    // line's colour. Example: lineColor Gray50 with Dashed checked sends color
                    // Gray50 and style Dashed.
                    config.color = lineColor;

                    if (rb == radioButtonSolid)
                    {
                        lineStyle = Convert.ToByte(DXMEnums.LineStyles.Solid);
                    }
                    else if (rb == radioButtonDashed)
                    {
                        lineStyle = Convert.ToByte(DXMEnums.LineStyles.Dashed);
                    }

                    config.style = lineStyle;

                    // The selected line receives the write.
                    if (radioButtonRet1.Checked)
                    {
                        lgStyle1Ctrl.Current = config;
                    }
                    else
                    {
                        lgStyle2Ctrl.Current = config;
                    }
                }
            }
        }

        /// <summary>
        /// Set new values to line color
        /// </summary>
        private void LineColorChanged(object sender, EventArgs e)
        {
            if (lgStyle1Ctrl != null && lgStyle2Ctrl != null)
            {

                RadioButton rb = sender as RadioButton;

                if (rb.Checked)
                {
                    KStyleLG config = new KStyleLG();

                    // The style comes from the cached lineStyle. Exactly one of the checks below
                    // matches the sender and updates lineColor.
                    config.style = lineStyle;

                    if (rb == radioButtonBlack)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.Black);
                    }

                    if (rb == radioButtonG25)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.Gray25);
                    }

                    if (rb == radioButtonG50)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.Gray50);
                    }

                    if (rb == radioButtonG75)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.Gray75);
                    }

                    if (rb == radioButtonWhite)
                    {
                        lineColor = Convert.ToByte(DXMEnums.ColorsMono.White);
                    }

                    config.color = lineColor;

                    if (radioButtonRet1.Checked)
                    {
                        lgStyle1Ctrl.Current = config;
                    }
                    else
                    {
                        lgStyle2Ctrl.Current = config;
                    }
                }
            }
        }

        /// <summary>
        /// Set new position of all lines
        /// </summary>
        private void SetNewLinePos()
        {
            // Positions are sent only when both lines have a position control.
            if( lgPos1Ctrl != null && lgPos2Ctrl != null )
            {
                KPosition config = new KPosition();

                config.x = trackBarPosX.Value;
                // The Y bar is inverted: Maximum 1000 with Value 800 sends y 200.
                config.y = trackBarPosY.Maximum - trackBarPosY.Value;

                if (radioButtonRet1.Checked)
                {
                    lgPos1Ctrl.Current = config;
                }
                else
                {
                    lgPos2Ctrl.Current = config;
                }
                // The labels show the coordinates that were sent, not the raw bar values.
                labelPosX.Text = config.x.ToString();
                labelPosY.Text = config.y.ToString();
            }
        }
		#endregion
		
    }
}
