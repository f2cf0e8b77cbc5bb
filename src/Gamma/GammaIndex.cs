/*
 * Shows a camera's gamma index on a labelled trackbar and writes slider moves back to the device.
 * Assigning Component subscribes to the component's state event. Once the component is
 * initialized, GetControls fetches the gamma control, copies its range to the trackbar and listens
 * for its changes; a non-initialized state drops that control again. The trackbar runs in the
 * opposite direction to the device value: every transfer in either direction uses max + min -
 * value. The label shows a gamma figure computed from the device value rather than from the slider
 * position.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;
using de.belderio.VideoLibrary.Controls.General;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Gamma
{
    public class GammaIndex : UserControl
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox;
        private TrackBarWithLabel trackBarWithLabel_GammaIndex;

        DXMComponent dxmComponent = null;

        /// <summary>
        /// Lets UpdateGammaIndex run itself again on the UI thread through Invoke.
        /// </summary>
        private delegate void UpdateGammaIndexDelegate();

        /// <summary>
        /// Device gamma control, null until GetControls finds it and again after the component
        /// reports it is not initialized; both event handlers check it before use.
        /// </summary>
        KVL_SByte gammaIndexCtrl = null;
        sbyte startValue;

        public GammaIndex()
        {
            InitializeComponent();
            // Field initializers run before the constructor body, so min and max still hold -127
            // and 127 here, and startValue is 0.
            trackBarWithLabel_GammaIndex.trackBar.Minimum = min;
            trackBarWithLabel_GammaIndex.trackBar.Maximum = max;            
            trackBarWithLabel_GammaIndex.trackBar.Value = startValue;
            trackBarWithLabel_GammaIndex.BackColor = this.BackColor;

            // Subscribed after the initial value is set, so that assignment does not raise the
            // handler.
            trackBarWithLabel_GammaIndex.trackBar.ValueChanged += new EventHandler(GammaIndexChanged);

            // The label then shows a gamma figure instead of the raw slider position.
            this.SetTrackBarFormatHandler(new ConvertEventHandler(binding_Format));
        }

        [ToolboxItem(true)]
        public DXMComponent Component
        {
            get
            {
                return dxmComponent;
            }
            set
            {
                // The previous component and its control are let go of first.
                if (dxmComponent != null)
                {
                    dxmComponent.ComponentState -= new ComponentStateEventHandler(DxmComponentStateChanged);
                    // Calling the state handler with false removes the PropertyChanged
                    // subscription and clears gammaIndexCtrl, just as a reset of the component
                    // would.
                    DxmComponentStateChanged(dxmComponent, new ComponentStateEventArgs(false));
                }
                dxmComponent = value;
                if (dxmComponent != null)
                {
                    dxmComponent.ComponentState += new ComponentStateEventHandler(DxmComponentStateChanged);
                    // An already initialized component raises no further initialized event, so the
                    // control is fetched at once; otherwise the state handler fetches it later.
                    if (dxmComponent.Initialized)
                        GetControls();
                }
            }
        }

        private void GetControls()
        {
            DXMBaseControl kvlBase = dxmComponent.BaseCameraControl;
            if (kvlBase != null) {
                gammaIndexCtrl = kvlBase.GammaIndex;
                // Without a gamma control the slider is disabled; without a base control nothing
                // changes at all.
                if (gammaIndexCtrl!=null) {
                    gammaIndexCtrl.PropertyChanged+=new KVL_PropertyEventHandler(GammaIndexChangedEvent);

                    min = gammaIndexCtrl.Min;
                    max = gammaIndexCtrl.Max;

                    startValue = Convert.ToSByte(max + min - gammaIndexCtrl.Current);
                    // The device's own range replaces the default -127..127.
                    trackBarWithLabel_GammaIndex.trackBar.Minimum = min;
                    trackBarWithLabel_GammaIndex.trackBar.Maximum = max;

                    UpdateGammaIndex();
                }
                else
                    trackBarWithLabel_GammaIndex.Enabled = false;
            }

        }

        void DxmComponentStateChanged(object sender, ComponentStateEventArgs e)
        {
            if (e.initialized){
                // Fetches only when no control is held, so a repeated initialized event does not
                // subscribe twice.
                if (gammaIndexCtrl == null && dxmComponent!=null)
                    GetControls();
            }
            else{
                if (gammaIndexCtrl != null)
                    gammaIndexCtrl.PropertyChanged -= new KVL_PropertyEventHandler(GammaIndexChangedEvent);
                gammaIndexCtrl = null;
            }
        }

        /// <summary>
        /// Example with min -10 and max 20: slider 10 writes 20 + (-10) - 10 = 0 to the device.
        /// Setting Value in UpdateGammaIndex also raises this handler when the position changes,
        /// writing the same device value back.
        /// </summary>
        void GammaIndexChanged(object sender, EventArgs e)
        {
            TrackBar trackBar=sender as TrackBar; 
            if(gammaIndexCtrl!=null)
                gammaIndexCtrl.Current = Convert.ToSByte(trackBar.Maximum+trackBar.Minimum - trackBar.Value);
        }

        public void GammaIndexChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (gammaIndexCtrl != null)
            {
                UpdateGammaIndex();
            }
        }

        private void GammaIndex_BackColorChanged(object sender, EventArgs e)
        {
            trackBarWithLabel_GammaIndex.BackColor = this.BackColor;
        }

        /// <summary>
        /// Default range, used until GetControls reads the device's limits.
        /// </summary>
        private sbyte min=-127;
        private sbyte max = 127;

        /// <summary>
        /// Only conversions to string are changed. The slider position is turned back into the
        /// device value and shown as 0.9967 * e^(-0.0992 * value) with two decimals; with min -10
        /// and max 20, slider 10 gives device 0 and label 1.00, and slider 0 gives device 10 and
        /// label 0.37.
        /// </summary>
        private void binding_Format(object sender, ConvertEventArgs e)
        {                   
            if (e.DesiredType == typeof(string)){
                double deviceValue = Convert.ToDouble(trackBarWithLabel_GammaIndex.trackBar.Maximum + trackBarWithLabel_GammaIndex.trackBar.Minimum) - Convert.ToDouble(e.Value);
                e.Value = (0.9967 * Math.Exp(-0.0992 * deviceValue)).ToString("0.00");
            } 
        }

        public void SetTrackBarFormatHandler(ConvertEventHandler formatHandler)
        {
            trackBarWithLabel_GammaIndex.SetFormatHandler(formatHandler);
        }

        private void UpdateGammaIndex()
        {
            // Device events may arrive on another thread; Invoke blocks until the UI thread has
            // run this method. Callers must already have checked gammaIndexCtrl for null.
            if (trackBarWithLabel_GammaIndex.trackBar.InvokeRequired)
            {
                this.Invoke(new UpdateGammaIndexDelegate(this.UpdateGammaIndex));
                return;
            }
            else
            {
                // Inverse mapping: device value 0 with min -10 and max 20 puts the slider at 10.
                trackBarWithLabel_GammaIndex.trackBar.Value = trackBarWithLabel_GammaIndex.trackBar.Maximum + trackBarWithLabel_GammaIndex.trackBar.Minimum - gammaIndexCtrl.Current;

                trackBarWithLabel_GammaIndex.Enabled = gammaIndexCtrl.Enabled;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Setting Component to null unsubscribes from both the component and the gamma control
            // before disposal.
            if (disposing)
                Component = null;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.trackBarWithLabel_GammaIndex = new de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.trackBarWithLabel_GammaIndex);
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(270, 50);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Gamma";
            // 
            // trackBarWithLabel_GammaIndex
            // 
            this.trackBarWithLabel_GammaIndex.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarWithLabel_GammaIndex.Location = new System.Drawing.Point(3, 16);
            this.trackBarWithLabel_GammaIndex.Name = "trackBarWithLabel_GammaIndex";
            this.trackBarWithLabel_GammaIndex.Size = new System.Drawing.Size(264, 31);
            this.trackBarWithLabel_GammaIndex.TabIndex = 0;
            // 
            // GammaIndex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "GammaIndex";
            this.Size = new System.Drawing.Size(270, 52);
            this.BackColorChanged += new System.EventHandler(this.GammaIndex_BackColorChanged);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
