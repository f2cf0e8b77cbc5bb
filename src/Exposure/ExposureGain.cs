using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Exposure
{
    /// <summary>
    /// User control to display the trackbar with gain settings
    /// </summary>
    public class ExposureGain : UserControl
    {
       /// <summary>
        /// Class constructor
        /// </summary>
        public ExposureGain()
        {
            this.InitializeComponent();

            // important, because sometimes disableClientControl sets the background to the parent color!
            this.trackBarWithLabel_Gain.BackColor = this.BackColor;
            // set standard values for the trackbars properties and position
            trackBarWithLabel_Gain.trackBar.Minimum = min;
            // Defaults used until a camera supplies its own range; startValue must lie between min
            // and max or the assignment throws.
            trackBarWithLabel_Gain.trackBar.Maximum = max;
            trackBarWithLabel_Gain.trackBar.Value = startValue;
            //
            SetTrackBarFormatHandler(new ConvertEventHandler(binding_Format));

            this.trackBarWithLabel_Gain.trackBar.ValueChanged += new EventHandler(GainChanged);
        }

        private void DxmComponentStateChanged(object sender, de.belderio.VideoLibrary.Controls.ComponentStateEventArgs e)
        {
            if (e.initialized)
            {
                // Only fetched once per initialisation; the null check keeps the handler from
                // being attached twice.
                if (this.gainCtrl == null && dxmComponent != null)
                    this.GetControls();
            }
            else
            {
                if (gainCtrl != null)
                {
                    // Detach before dropping the reference so a stale camera property cannot call
                    // back into this control.
                    gainCtrl.PropertyChanged -= GainChangedEvent;
                    
                }
                gainCtrl = null;
            }
        }

        private void GetControls()
        {
            DXMBaseControl baseControl = dxmComponent.BaseCameraControl as DXMBaseControl;

            if (baseControl != null)
            {
                //Get Gain-Control
                gainCtrl = baseControl.Gain;
                //
                //if baseControl has a gain change the controls UI
                if (gainCtrl != null)
                {
                    // Subscribed before the first update so later camera-side changes move the
                    // slider too.
                    gainCtrl.PropertyChanged += GainChangedEvent;
                    // The camera's limits replace the defaults before the slider range is set, so
                    // the value written in UpdateGain falls inside the new range.
                    min = gainCtrl.Min;
                    max = gainCtrl.Max;
                    startValue = gainCtrl.Current;
                    trackBarWithLabel_Gain.trackBar.Minimum = this.min;
                    trackBarWithLabel_Gain.trackBar.Maximum = this.max;
                    UpdateGain();

                }
                else
                    this.trackBarWithLabel_Gain.Enabled = false;
            }
        }

        /// <summary>
        /// Controls the explicit visibility of the control in the VS2005 design toolbox
        /// </summary>
        [ToolboxItem(true)]
        public DXMComponent Component
        {
            get
            {
                return this.dxmComponent;
            }
            set 
            {
                // The previous component and its gain control are let go first.
                if (this.dxmComponent != null)
                {
                    this.dxmComponent.ComponentState -= DxmComponentStateChanged;
                    DxmComponentStateChanged(this.dxmComponent, new de.belderio.VideoLibrary.Controls.ComponentStateEventArgs(false));
                }
                this.dxmComponent = value;
                if (dxmComponent != null)
                {
                    this.dxmComponent.ComponentState += DxmComponentStateChanged;
                    // A component that is already initialised will not raise the state event
                    // again, so the controls are fetched here directly.
                    if (this.dxmComponent.Initialized)
                        GetControls();
                }
            }
        }

        #region Form methods and event handler
        /// <summary>
        /// Changes from gain trackbar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GainChanged(object sender, EventArgs e)
        {
            TrackBar bar = sender as TrackBar;
            // Slider moves before a camera is connected are kept only on the UI.
            if (gainCtrl != null)
            {
                //Set the current value
                gainCtrl.Current = Convert.ToUInt16(bar.Value);
            }
        }
        /// <summary>
        /// Changes from analog gain property
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void GainChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (gainCtrl != null)
            {
                UpdateGain();
            }
        }
       
        /// <summary>
        /// Maps measurement value to application values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void binding_Format(object sender, ConvertEventArgs e)
        {
            // The method converts only to string type. Test this using the DesiredType
            // property of the ConvertEventArgs parameter.
            if (e.DesiredType == typeof(string))
            {
                // Maps the raw slider position linearly onto 0 to 18 dB across the control's
                // range, e.g. with max 1023 a position of 512 shows 9.0 dB. The scale follows max,
                // so it changes once the camera reports its own maximum.
                e.Value = (18.0 / this.max * Convert.ToDouble(e.Value)).ToString("0.0 dB");
            }
        }

        /// <summary>
        /// Sets the format handler for the trackbar
        /// </summary>
        /// <param name="formatHandler"></param>
        public void SetTrackBarFormatHandler(ConvertEventHandler formatHandler)
        {
            this.trackBarWithLabel_Gain.SetFormatHandler(formatHandler);
        }
        #endregion
        #region  Private member
        private void UpdateGain()
        {
            if (this.trackBarWithLabel_Gain.trackBar.InvokeRequired == true)
            {
                // Property change notifications can arrive on a camera thread; the slider must
                // only be touched on the UI thread, so the update is marshalled and rerun there.
                this.Invoke(new UpdateGainDelegate(UpdateGain));
            }
            else
            {
                // Writing the slider value raises ValueChanged, which writes the same value back
                // to the camera property.
                this.trackBarWithLabel_Gain.trackBar.Value = Convert.ToInt32(gainCtrl.Current);
                this.trackBarWithLabel_Gain.Enabled = gainCtrl.Enabled;               
            }
            
        }

        private void ExposureGain_BackColorChanged(object sender, EventArgs e)
        {
            // Keeps the slider background matching this control whenever its colour changes.
            this.trackBarWithLabel_Gain.BackColor = this.BackColor;
        }

        private void groupBox_BackColorChanged(object sender, EventArgs e)
        {
            this.trackBarWithLabel_Gain.BackColor = this.BackColor;
        }

        private delegate void UpdateGainDelegate();
        #endregion
        #region member and initial values
        /// <summary>
        /// Reference to the components container 
        /// </summary>
        private DXMComponent dxmComponent;
        /// <summary>
        /// This reference is an overall reference to all gain controls in this class  
        /// </summary>
        private KVL_UInt16 gainCtrl;
        private UInt16 min = 0;
        private UInt16 max = 1023;
        private Int32 startValue = 3;
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBox;
        private de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel trackBarWithLabel_Gain;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExposureGain));
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.trackBarWithLabel_Gain = new de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.AccessibleDescription = null;
            this.groupBox.AccessibleName = null;
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.BackgroundImage = null;
            this.groupBox.Controls.Add(this.trackBarWithLabel_Gain);
            this.groupBox.Font = null;
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            this.groupBox.BackColorChanged += new System.EventHandler(this.groupBox_BackColorChanged);
            // 
            // trackBarWithLabel_Gain
            // 
            this.trackBarWithLabel_Gain.AccessibleDescription = null;
            this.trackBarWithLabel_Gain.AccessibleName = null;
            resources.ApplyResources(this.trackBarWithLabel_Gain, "trackBarWithLabel_Gain");
            this.trackBarWithLabel_Gain.BackColor = System.Drawing.SystemColors.Control;
            this.trackBarWithLabel_Gain.BackgroundImage = null;
            this.trackBarWithLabel_Gain.Font = null;
            this.trackBarWithLabel_Gain.Name = "trackBarWithLabel_Gain";
            // 
            // ExposureGain
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox);
            this.Font = null;
            this.Name = "ExposureGain";
            this.BackColorChanged += new System.EventHandler(this.ExposureGain_BackColorChanged);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
