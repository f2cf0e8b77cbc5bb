/*
 * Provides a WinForms user control for viewing and setting a camera's exposure time and exposure
 * mode through a DXMComponent. Assigning Component subscribes to the component's state and image
 * events. Once the device is initialized, GetControls fetches the exposure, mode, readout-time and
 * pixel-clock controls and subscribes to their changes. Camera-side changes go through
 * UpdateExposure, which mirrors them onto the slider, text box and radio buttons with updateState
 * set so those UI events do not write back. User edits go the other way, through SetExpTime or the
 * text parser, into the camera controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using de.belderio.VideoLibrary.Common;
namespace de.belderio.VideoLibrary.Source.DXM.Controls.Exposure
{
    public class ExposureTimeInteractive : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton radioButtonExternalTrigger;
        private System.Windows.Forms.GroupBox groupBoxMode;
        private System.Windows.Forms.RadioButton radioButtonInternalTrigger;
        private System.Windows.Forms.RadioButton radioButtonFreeRunning;
        private System.Windows.Forms.Timer exposureTimer;
        private System.Windows.Forms.ProgressBar progressBarExposure;
        private System.Windows.Forms.GroupBox groupBoxTime;
        private System.Windows.Forms.TrackBar trackBarTime;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox textBoxTime;
        private System.Windows.Forms.Button buttonSetTime;
        private DXMComponent dxmComponent;
        /// <summary>
        /// Camera property controls filled by GetControls and set back to null when the device
        /// closes; the handlers test them for null because they stay unset until a device is
        /// opened.
        /// </summary>
        private KVL_Exposure exposureCtrl;
        private KVL_Enum expModeCtrl;
        private KVL_UInt32 readoutTimeCtrl;
        private KVL_UInt32 pixelClockCtrl;
        /// <summary>
        /// Slider range in LUT indices, 0 to 511, applied in the constructor and again in
        /// GetControls; the same index is handed to ExpTimeLUT to get seconds or camera base and
        /// counter values.
        /// </summary>
        private ushort min = 0;
        private ushort max = 511;
        /// <summary>
        /// Setting Component to null runs its setter, which detaches the component's events and
        /// releases the camera controls, so camera callbacks stop reaching the control once it is
        /// disposed; the designer container then disposes the timer.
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
        /// <summary>
        /// Designer layout: the Time group is docked at the top, with the slider, text box and Set
        /// button in a three-column table and a hidden progress bar below. The Mode group is docked
        /// at the bottom, and all three radio buttons share ExpModeChanged. The timer keeps its
        /// default Interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.radioButtonExternalTrigger = new System.Windows.Forms.RadioButton();
            this.groupBoxMode = new System.Windows.Forms.GroupBox();
            this.radioButtonInternalTrigger = new System.Windows.Forms.RadioButton();
            this.radioButtonFreeRunning = new System.Windows.Forms.RadioButton();
            this.exposureTimer = new System.Windows.Forms.Timer(this.components);
            this.progressBarExposure = new System.Windows.Forms.ProgressBar();
            this.groupBoxTime = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.trackBarTime = new System.Windows.Forms.TrackBar();
            this.textBoxTime = new System.Windows.Forms.TextBox();
            this.buttonSetTime = new System.Windows.Forms.Button();
            this.groupBoxMode.SuspendLayout();
            this.groupBoxTime.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTime)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonExternalTrigger
            // 
            this.radioButtonExternalTrigger.AutoSize = true;
            this.radioButtonExternalTrigger.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonExternalTrigger.Location = new System.Drawing.Point(174, 19);
            this.radioButtonExternalTrigger.Name = "radioButtonExternalTrigger";
            this.radioButtonExternalTrigger.Size = new System.Drawing.Size(76, 17);
            this.radioButtonExternalTrigger.TabIndex = 2;
            this.radioButtonExternalTrigger.TabStop = true;
            this.radioButtonExternalTrigger.Text = "Ext.Trigger";
            this.radioButtonExternalTrigger.UseVisualStyleBackColor = true;
            this.radioButtonExternalTrigger.CheckedChanged += new System.EventHandler(this.ExpModeChanged);
            // 
            // groupBoxMode
            // 
            this.groupBoxMode.Controls.Add(this.radioButtonExternalTrigger);
            this.groupBoxMode.Controls.Add(this.radioButtonInternalTrigger);
            this.groupBoxMode.Controls.Add(this.radioButtonFreeRunning);
            this.groupBoxMode.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxMode.Location = new System.Drawing.Point(0, 65);
            this.groupBoxMode.Name = "groupBoxMode";
            this.groupBoxMode.Size = new System.Drawing.Size(256, 47);
            this.groupBoxMode.TabIndex = 6;
            this.groupBoxMode.TabStop = false;
            this.groupBoxMode.Text = "Mode";
            // 
            // radioButtonInternalTrigger
            // 
            this.radioButtonInternalTrigger.AutoSize = true;
            this.radioButtonInternalTrigger.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonInternalTrigger.Location = new System.Drawing.Point(97, 19);
            this.radioButtonInternalTrigger.Name = "radioButtonInternalTrigger";
            this.radioButtonInternalTrigger.Size = new System.Drawing.Size(73, 17);
            this.radioButtonInternalTrigger.TabIndex = 1;
            this.radioButtonInternalTrigger.TabStop = true;
            this.radioButtonInternalTrigger.Text = "Int.Trigger";
            this.radioButtonInternalTrigger.UseVisualStyleBackColor = true;
            this.radioButtonInternalTrigger.CheckedChanged += new System.EventHandler(this.ExpModeChanged);
            // 
            // radioButtonFreeRunning
            // 
            this.radioButtonFreeRunning.AutoSize = true;
            this.radioButtonFreeRunning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonFreeRunning.Location = new System.Drawing.Point(8, 19);
            this.radioButtonFreeRunning.Name = "radioButtonFreeRunning";
            this.radioButtonFreeRunning.Size = new System.Drawing.Size(89, 17);
            this.radioButtonFreeRunning.TabIndex = 0;
            this.radioButtonFreeRunning.TabStop = true;
            this.radioButtonFreeRunning.Text = "Free Running";
            this.radioButtonFreeRunning.UseVisualStyleBackColor = true;
            this.radioButtonFreeRunning.CheckedChanged += new System.EventHandler(this.ExpModeChanged);
            // 
            // exposureTimer
            // 
            this.exposureTimer.Tick += new System.EventHandler(this.exposureTimer_Tick);
            // 
            // progressBarExposure
            // 
            this.progressBarExposure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBarExposure.Location = new System.Drawing.Point(8, 48);
            this.progressBarExposure.Name = "progressBarExposure";
            this.progressBarExposure.Size = new System.Drawing.Size(239, 10);
            this.progressBarExposure.Step = 1;
            this.progressBarExposure.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBarExposure.TabIndex = 1;
            this.progressBarExposure.Visible = false;
            // 
            // groupBoxTime
            // 
            this.groupBoxTime.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxTime.Controls.Add(this.progressBarExposure);
            this.groupBoxTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxTime.Location = new System.Drawing.Point(0, 0);
            this.groupBoxTime.Name = "groupBoxTime";
            this.groupBoxTime.Size = new System.Drawing.Size(256, 64);
            this.groupBoxTime.TabIndex = 5;
            this.groupBoxTime.TabStop = false;
            this.groupBoxTime.Text = "Time";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 68.72428F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.27572F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel1.Controls.Add(this.trackBarTime, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxTime, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonSetTime, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(250, 28);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // trackBarTime
            // 
            this.trackBarTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarTime.Location = new System.Drawing.Point(3, 3);
            this.trackBarTime.Name = "trackBarTime";
            this.trackBarTime.Size = new System.Drawing.Size(136, 22);
            this.trackBarTime.TabIndex = 2;
            this.trackBarTime.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarTime.ValueChanged += new System.EventHandler(this.trackBarTime_ValueChanged);
            // 
            // textBoxTime
            // 
            this.textBoxTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxTime.Location = new System.Drawing.Point(145, 3);
            this.textBoxTime.Name = "textBoxTime";
            this.textBoxTime.Size = new System.Drawing.Size(58, 20);
            this.textBoxTime.TabIndex = 3;
            this.textBoxTime.Leave += new System.EventHandler(this.textBoxTime_Leave);
            // 
            // buttonSetTime
            // 
            this.buttonSetTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonSetTime.Location = new System.Drawing.Point(209, 3);
            this.buttonSetTime.Name = "buttonSetTime";
            this.buttonSetTime.Size = new System.Drawing.Size(38, 22);
            this.buttonSetTime.TabIndex = 4;
            this.buttonSetTime.Text = "Set";
            this.buttonSetTime.UseVisualStyleBackColor = true;
            this.buttonSetTime.Click += new System.EventHandler(this.buttonSetTime_Click);
            // 
            // ExposureTimeInteractive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxMode);
            this.Controls.Add(this.groupBoxTime);
            this.Name = "ExposureTimeInteractive";
            this.Size = new System.Drawing.Size(256, 112);
            this.BackColorChanged += new System.EventHandler(this.ExposureTimeInteractive_BackColorChanged);
            this.groupBoxMode.ResumeLayout(false);
            this.groupBoxMode.PerformLayout();
            this.groupBoxTime.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTime)).EndInit();
            this.ResumeLayout(false);
        }
        #region ExposureModeEvent
        /// <summary>
        /// Carries the mode the user picked; it is raised only from ExpModeChanged, so mode changes
        /// coming from the camera and applied by UpdateExposure do not produce it.
        /// </summary>
        public class ExposureModeEventArgs : EventArgs
        {
            public LogicalExposureMode logExposureMode;
            public ExposureModeEventArgs(LogicalExposureMode logExposureMode)
            {
                this.logExposureMode = logExposureMode;
            }
        }
        public delegate void ExposureModeEventHandler(object sender, ExposureModeEventArgs args);
        public event ExposureModeEventHandler ExposureModeEvent;
        /// <summary>
        /// Calls the handlers synchronously on the calling thread, which is the UI thread since the
        /// only caller is a radio-button handler; with no subscriber it does nothing.
        /// </summary>
        protected void OnExposureModeEvent(ExposureModeEventArgs args)
        {
            if (ExposureModeEvent != null)
            {
                ExposureModeEvent(this, args);
            }
        }
        #endregion ExposureModeEvent
        /// <summary>
        /// PropertyChanged handler for the exposure control that may arrive on any thread;
        /// UpdateExposure marshals to the UI thread itself, and the null check skips calls after
        /// the device was closed.
        /// </summary>
        public void ExposureChangedEvent(System.Object sender, KVL_PropertyEventArgs args)
        {
            if ((expModeCtrl != null) && (exposureCtrl != null))
            {
                UpdateExposure();
            }
        }
        public void ExpModeChangedEvent(System.Object sender, KVL_PropertyEventArgs args)
        {
            if ((expModeCtrl != null) && (exposureCtrl != null))
            {
                UpdateExposure();
            }
        }
        
        /// <summary>
        /// readoutTime is kept in seconds as the readout count times pixelClock, so it must be
        /// recomputed when either value changes; PixelClockChangedEvent repeats these steps.
        /// Example: a pixel clock value of 40,000,000 gives pixelClock 2.5e-8, and a readout count
        /// of 1,000,000 then gives readoutTime 0.025 s.
        /// </summary>
        public void ReadoutTimeChangedEvent(System.Object sender, KVL_PropertyEventArgs args)
        {
            if ((pixelClockCtrl != null) && (readoutTimeCtrl != null))
            {
                pixelClock = 1.0 / pixelClockCtrl.Current;
                readoutTime = readoutTimeCtrl.Current * pixelClock;
                if ((expModeCtrl != null) && (exposureCtrl != null))
                {
                    UpdateExposure();
                }
            }
        }
        private void PixelClockChangedEvent(System.Object sender, KVL_PropertyEventArgs args)
        {
            if ((pixelClockCtrl != null) && (readoutTimeCtrl != null))
            {
                pixelClock = 1.0 / pixelClockCtrl.Current;
                readoutTime = readoutTimeCtrl.Current * pixelClock;
                if ((expModeCtrl != null) && (exposureCtrl != null))
                {
                    UpdateExposure();
                }
            }
        }
        private delegate void UpdateExposureDelegate();
        /// <summary>
        /// If called off the UI thread it re-invokes itself synchronously through Invoke and
        /// returns. Otherwise it reads the camera exposure and gives the LUT the current
        /// readoutTime before mapping the base and counter pair to a slider index.
        /// </summary>
        private void UpdateExposure()
        {
            if (trackBarTime.InvokeRequired)
            {
                this.Invoke(new UpdateExposureDelegate(UpdateExposure));
                return;
            }
            kExpTime = exposureCtrl.Current;
            if (dxmExpTimeControl != null)
            {
                dxmExpTimeControl.ExpTimeLUT.ReadoutTime = readoutTime;
                int lutIndex = dxmExpTimeControl.ExpTimeLUT.ToIndexValue(kExpTime.exBase, kExpTime.exCounter);
                // updateState stops trackBarTime_ValueChanged from writing this value, or the
                // slider maximum it is capped to, back to the camera, so a camera change does not
                // echo back as a new camera write.
                updateState = true;
                // Indices above the slider maximum are pinned to it. Setting Value still raises
                // ValueChanged, which with updateState true only refreshes the progress bar.
                if (lutIndex > trackBarTime.Maximum)
                {
                    trackBarTime.Value = trackBarTime.Maximum;
                }
                else
                {
                    trackBarTime.Value = lutIndex;
                }
                updateState = false;
                
                if (expModeCtrl != null)
                {
                    updateState = true;
                    // Both trigger camera modes check a trigger button. Internal and external
                    // trigger are both written as FrameOnDemand, so the remembered logExpMode
                    // decides which button is checked, and any other mode checks Free Running.
                    // Setting updateState makes ExpModeChanged ignore these Checked changes.
                    if (expModeCtrl.Current == (byte)DXMEnums.ExpMode.ResetRestart || expModeCtrl.Current == (byte)DXMEnums.ExpMode.FrameOnDemand)
                    {
                        if (logExpMode == LogicalExposureMode.ExternalTrigger)
                        {
                            radioButtonExternalTrigger.Checked = true;
                        }
                        else
                        {
                            radioButtonInternalTrigger.Checked = true;
                        }
                    }
                    else
                    {
                        radioButtonFreeRunning.Checked = true;
                    }
                    updateState = false;
                }
                // Shows the camera value rather than the LUT entry, e.g. base 100 µs with counter
                // 375 displays as "37.5 ms".
                textBoxTime.Text = BaseCounterToTimeString(kExpTime.exBase, kExpTime.exCounter);
            }
            // This runs even without a LUT control, so the slider always follows the exposure
            // control's Enabled state.
            trackBarTime.Enabled = exposureCtrl.Enabled;
        }
        private void binding_Format(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(string) && dxmExpTimeControl != null)
            {
                int val = 0;
                Double exposure = 0;
                val = Convert.ToInt32(e.Value);
                exposure = dxmExpTimeControl.ExpTimeLUT[val];
                e.Value = dxmExpTimeControl.ExpTimeLUT.ToString(exposure);
            }
        }
        /// <summary>
        /// The string table is loaded here for GetControls to relabel the trigger buttons. The
        /// slider gets its range before any camera is attached, and its BackColor is matched to the
        /// control's, which BackColorChanged keeps up.
        /// </summary>
        public ExposureTimeInteractive()
        {
            resourceManager = new ResourceManager("de.belderio.VideoLibrary.Source.DXM.Controls.StringTable", Assembly.GetExecutingAssembly());
            InitializeComponent();
            trackBarTime.Minimum = min;
            trackBarTime.Maximum = max;
            trackBarTime.Value = startValue;
            trackBarTime.BackColor = BackColor;
        }
        [ToolboxItem(true)]
        public DXMComponent Component
        {
            get { return dxmComponent; }
            set
            {
                // The previous component and its camera controls are let go first.
                if (dxmComponent != null)
                {
                    dxmComponent.ComponentState -= new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
                    dxmComponent.ImageReceive -= new DXMComponent.ImageReceiveHandler(ExposureStartedEvent);
                    // Calling the state handler with false detaches and nulls all four camera
                    // controls, so GetControls can run again for the new component.
                    DxmComponentStateChanged(dxmComponent, new de.belderio.VideoLibrary.Controls.ComponentStateEventArgs(false));
                }
                dxmComponent = value;
                if (dxmComponent != null)
                {
                    dxmComponent.ComponentState += new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
                    dxmComponent.ImageReceive += new DXMComponent.ImageReceiveHandler(ExposureStartedEvent);
                    // For a component that is already initialized the controls are fetched at
                    // once; otherwise DxmComponentStateChanged fetches them when the component
                    // reports it is initialized.
                    if (dxmComponent.Initialized)
                    {
                        GetControls();
                    }
                }
            }
        }
        /// <summary>
        /// Needs dxmComponent to be non-null. For signing cameras the trigger buttons get the
        /// signing texts. The pixel clock is read before the readout time because readoutTime is
        /// the readout count times pixelClock. Only when the exposure, mode and readout-time
        /// controls all exist is the LUT control taken, the change handlers attached and the UI
        /// filled; otherwise the slider is disabled.
        /// </summary>
        private void GetControls()
        {
            DXMBaseControl baseControl = dxmComponent.BaseCameraControl;
            if (baseControl != null)
            {
                if (baseControl.IsSigningCamera)
                {
                    radioButtonInternalTrigger.Text = resourceManager.GetString("exposureModeIntSign");
                    radioButtonExternalTrigger.Text = resourceManager.GetString("exposureModeExtSign");
                }
                else
                {
                    radioButtonInternalTrigger.Text = resourceManager.GetString("exposureModeIntTrigger");
                    radioButtonExternalTrigger.Text = resourceManager.GetString("exposureModeExtTrigger");
                }
                exposureCtrl = baseControl.Exposure;
                expModeCtrl = baseControl.ExposureMode;
                readoutTimeCtrl = baseControl.ReadoutTime;
                pixelClockCtrl = baseControl.PixelClock;
                if (pixelClockCtrl != null)
                {
                    pixelClock = 1.0 / pixelClockCtrl.Current;
                    pixelClockCtrl.PropertyChanged +=new KVL_PropertyEventHandler(PixelClockChangedEvent);
                }
                if (readoutTimeCtrl != null)
                {
                    readoutTime = readoutTimeCtrl.Current * pixelClock;
                    readoutTimeCtrl.PropertyChanged += new KVL_PropertyEventHandler(ReadoutTimeChangedEvent);
                }
                if (exposureCtrl != null && expModeCtrl != null && readoutTimeCtrl != null)
                {
                    dxmExpTimeControl = baseControl.DxmExposureTimeExponControl;
                    exposureCtrl.PropertyChanged += new KVL_PropertyEventHandler(ExposureChangedEvent);
                    expModeCtrl.PropertyChanged += new KVL_PropertyEventHandler(ExpModeChangedEvent);
                    trackBarTime.Minimum = min;
                    trackBarTime.Maximum = max;
                    UpdateExposure();
                }
                else
                {
                    trackBarTime.Enabled = false;
                }
            }
        }
        private void DxmComponentStateChanged(object sender, de.belderio.VideoLibrary.Controls.ComponentStateEventArgs e)
        {
            if (e.initialized)
            {
                // Opening device
                if (exposureCtrl == null && expModeCtrl == null && readoutTimeCtrl == null && pixelClockCtrl == null)
                {
                    if (dxmComponent != null)
                    {
                        GetControls();
                    }
                }
            }
            else
            {
                // Closing device
                if (exposureCtrl != null)
                {
                    // Each handler is detached before its field is cleared. All four fields end up
                    // null even when a control was missing, which re-arms the opening branch
                    // above.
                    exposureCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ExposureChangedEvent);
                }
                exposureCtrl = null;
                if (expModeCtrl != null)
                {
                    expModeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ExpModeChangedEvent);
                }
                expModeCtrl = null;
                if (readoutTimeCtrl != null)
                {
                    readoutTimeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ReadoutTimeChangedEvent);
                }
                readoutTimeCtrl = null;
                if (pixelClockCtrl != null)
                {
                    pixelClockCtrl.PropertyChanged -= new KVL_PropertyEventHandler(PixelClockChangedEvent);
                }
                pixelClockCtrl = null;
            }
        }
        /// <summary>
        /// Runs for every received image; while the bar is shown it restarts the bar from zero.
        /// </summary>
        private void ExposureStartedEvent(System.Object sender, EventArgs args)
        {
            if (expModeCtrl != null && bShowProgressbar)
            {
                progressbarCounter = 0;
            }
        }
        /// <summary>
        /// Each tick adds 10, and the bar stops at its maximum until the counter is reset. With the
        /// default 100 ms interval and a 5 s exposure, Maximum is 500, reached after 50 ticks, or 5
        /// s.
        /// </summary>
        private void exposureTimer_Tick(object sender, EventArgs e)
        {
            progressbarCounter += 10;
            if (progressbarCounter <= progressBarExposure.Maximum)
            {
                progressBarExposure.Value = progressbarCounter;
            }
        }
        /// <summary>
        /// CheckedChanged fires both for the button losing the check and the one gaining it, so
        /// only the checked sender acts. Each branch records the logical mode, sets the LUT's
        /// TriggerMode and writes the camera mode. It then re-sends the slider's exposure through
        /// SetExpTime, which in free running may switch to the sequential mode. The event is raised
        /// even without a LUT control.
        /// </summary>
        private void ExpModeChanged(object sender, EventArgs e)
        {
            if (updateState)
            {
                return;
            }
            RadioButton rButton = sender as RadioButton;
            if (rButton.Checked && rButton == radioButtonFreeRunning)
            {
                logExpMode = LogicalExposureMode.FreeRunning;
                if (dxmExpTimeControl != null)
                {
                    dxmExpTimeControl.ExpTimeLUT.TriggerMode = false;
                    if (expModeCtrl != null)
                    {
                        expModeCtrl.Current = (byte)DXMEnums.ExpMode.FreeRunningParallel;
                    }
                    SetExpTime(trackBarTime.Value);
                }
                OnExposureModeEvent(new ExposureModeEventArgs(logExpMode));
            }
            else if (rButton.Checked && rButton == radioButtonInternalTrigger)
            {
                logExpMode = LogicalExposureMode.InternalTrigger;
                if (dxmExpTimeControl != null)
                {
                    dxmExpTimeControl.ExpTimeLUT.TriggerMode = true;
                    if (expModeCtrl != null)
                    {
                        expModeCtrl.Current = (byte)DXMEnums.ExpMode.FrameOnDemand;
                    }
                    SetExpTime(trackBarTime.Value);
                }
                OnExposureModeEvent(new ExposureModeEventArgs(logExpMode));
            }
            else if (rButton.Checked && rButton == radioButtonExternalTrigger)
            {
                // External trigger writes the same camera mode as internal trigger; only
                // logExpMode and the raised event tell the two apart.
                logExpMode = LogicalExposureMode.ExternalTrigger;
                if (dxmExpTimeControl != null)
                {
                    dxmExpTimeControl.ExpTimeLUT.TriggerMode = true;
                    if (expModeCtrl != null)
                    {
                        expModeCtrl.Current = (byte)DXMEnums.ExpMode.FrameOnDemand;
                    }
                    SetExpTime(trackBarTime.Value);
                }
                OnExposureModeEvent(new ExposureModeEventArgs(logExpMode));
            }
        }
        private void ExpTimeChanged(object sender, EventArgs e)
        {
            TrackBar tBar = sender as TrackBar;
            if (!updateState)
            {
                SetExpTime(tBar.Value);
            }
            ShowProgressbar(tBar.Value);
        }
        /// <summary>
        /// Looks the slider index up in the LUT as seconds. Only exposures over 2 s show the bar,
        /// whose maximum is set so that the +10 per tick reaches it after dExposureTime seconds at
        /// the timer's interval. Shorter exposures stop the timer and hide the bar.
        /// </summary>
        private void ShowProgressbar(int value)
        {
            if (dxmExpTimeControl != null)
            {
                dExposureTime = dxmExpTimeControl.ExpTimeLUT[value];
                if (dExposureTime > 2.0)
                {
                    bShowProgressbar = true;
                    progressBarExposure.Visible = true;
                    progressBarExposure.Maximum = (int)((dExposureTime * 10000) / exposureTimer.Interval);
                    progressbarCounter = 0;
                    progressBarExposure.Value = 0;
                    exposureTimer.Start();
                }
                else
                {
                    exposureTimer.Stop();
                    bShowProgressbar = false;
                    progressBarExposure.Visible = false;
                }
            }
        }
        /// <summary>
        /// Same steps as the index overload, but takes seconds directly, as parsed from the text
        /// box.
        /// </summary>
        private void ShowProgressbar(double dTime)
        {
            dExposureTime = dTime;
            if (dExposureTime > 2.0)
            {
                bShowProgressbar = true;
                progressBarExposure.Visible = true;
                progressBarExposure.Maximum = (int)((dExposureTime * 10000) / exposureTimer.Interval);
                progressbarCounter = 0;
                progressBarExposure.Value = 0;
                exposureTimer.Start();
            }
            else
            {
                exposureTimer.Stop();
                bShowProgressbar = false;
                progressBarExposure.Visible = false;
            }
        }
        /// <summary>
        /// Converts a slider index into camera base, counter and free-running flag through the LUT.
        /// In free-running mode the flag chooses sequential or parallel; in trigger mode the camera
        /// mode is left alone. The exposure is written last, and its change event then comes back
        /// through UpdateExposure.
        /// </summary>
        private void SetExpTime(int value)
        {
            if (dxmExpTimeControl != null)
            {
                byte baseValue = 0;
                UInt32 counterValue = 0;
                bool freeRunning = false;
                dxmExpTimeControl.ExpTimeLUT.ToCameraValues(value, out baseValue, out counterValue, out freeRunning);
                if (exposureCtrl != null && expModeCtrl != null)
                {
                    if (!dxmExpTimeControl.ExpTimeLUT.TriggerMode)
                    {
                        if (freeRunning)
                        {
                            expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningSequential);
                        }
                        else
                        {
                            expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningParallel);
                        }
                    }
                    KExposureTime exTime = new KExposureTime();
                    exTime.exBase = baseValue;
                    exTime.exCounter = counterValue;
                    exposureCtrl.Current = exTime;
                }
            }
        }
        private void ExposureTimeInteractive_BackColorChanged(object sender, EventArgs e)
        {
            trackBarTime.BackColor = BackColor;
        }
        /// <summary>
        /// Fires both for user moves and for values set by UpdateExposure; only user moves write to
        /// the camera, while both refresh the progress bar.
        /// </summary>
        private void trackBarTime_ValueChanged(object sender, EventArgs e)
        {
            TrackBar tBar = sender as TrackBar;
            if (!updateState)
            {
                SetExpTime(tBar.Value);
            }
            ShowProgressbar(tBar.Value);
        }
        /// <summary>
        /// Leaving the text box applies its contents as if Set were pressed.
        /// </summary>
        private void textBoxTime_Leave(object sender, EventArgs e)
        {
            buttonSetTime_Click(sender, new EventArgs());
        }
        private void buttonSetTime_Click(object sender, EventArgs e)
        {
            string unit = "";
            string numberText = "";
            // Dots and commas become the current culture's decimal separator and spaces are
            // dropped, while any other non-digit goes to the unit. Example: "12,5 ms" gives number
            // "12.5" under a dot-separator culture and unit "ms"; a minus sign would land in the
            // unit.
            foreach (char c in textBoxTime.Text)
            {
                if (c == '.' || c == ',')
                {
                    numberText += System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                }
                else if (c == ' ')
                {
                }
                else if (c >= '0' && c <= '9')
                {
                    numberText += c;
                }
                else
                {
                    unit += c;
                }
            }
            // A missing or unknown unit falls back to seconds and is written back into the box,
            // e.g. "3 min" becomes "3 s"; units are compared without regard to case.
            if (unit == "")
            {
                unit = "s";
                textBoxTime.Text = numberText + " " + unit;
            }
            if (unit.ToLower() != "s" && unit.ToLower() != "ms" && unit.ToLower() != "µs")
            {
                unit = "s";
                textBoxTime.Text = numberText + " " + unit;
            }
            if (numberText == "")
            {
                return;
            }
            // Text that is no number, such as a lone separator or several of them, changes
            // nothing either.
            double timeVal;
            if (!double.TryParse(numberText, out timeVal))
            {
                return;
            }
            // Converts to seconds, e.g. "250 µs" gives 0.00025, which TimeToCameraValues maps to
            // Base_1µs with counter 250 and freeRunning true.
            if (unit.ToLower() == "µs")
            {
                timeVal /= 1e+6;
            }
            else if (unit.ToLower() == "ms")
            {
                timeVal /= 1000.0;
            }
            // Values above 10000 s are capped at 10000 s.
            if (timeVal > 10000)
            {
                timeVal = 10000;
            }
            KExposureTime exTime = new KExposureTime();
            bool freeRunning;
            // A counter of 0 is rejected, e.g. "0.4 µs" rounds to counter 0 at the 1 µs base.
            // Without an open camera there are no controls to write to.
            if (dxmExpTimeControl != null && exposureCtrl != null && expModeCtrl != null &&
                TimeToCameraValues(timeVal, out exTime.exBase, out exTime.exCounter, out freeRunning) && exTime.exCounter > 0)
            {
                // As in SetExpTime, only free-running mode chooses sequential or parallel; the
                // progress bar is then sized from the typed time in seconds.
                if (!dxmExpTimeControl.ExpTimeLUT.TriggerMode)
                {
                    if (freeRunning)
                    {
                        expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningSequential);
                    }
                    else
                    {
                        expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningParallel);
                    }
                }
                exposureCtrl.Current = exTime;
                ShowProgressbar(timeVal);
            }
        }
        /// <summary>
        /// Multiplies the counter by the base's length in seconds, with pixel-clock bases using
        /// pixelClock and a zero pixel-clock counter treated as 1. An unknown base leaves the
        /// counter as seconds. Example: base 10 µs with counter 250 gives 0.0025 s, shown as "2.50
        /// ms".
        /// </summary>
        public string BaseCounterToTimeString(byte baseValue, UInt32 counterValue)
        {
            if (baseValue == (byte)DXMEnums.ExposureBase.Base_PixelClock && counterValue == 0)
            {
                counterValue = 1u;
            }
            double time = (double)counterValue;
            switch (Convert.ToInt32(baseValue))
            {
                case (int)DXMEnums.ExposureBase.Base_PixelClock:
                    time *= pixelClock;
                    break;
                case (int)DXMEnums.ExposureBase.Base_1µs:
                    time *= 1e-6;
                    break;
                case (int)DXMEnums.ExposureBase.Base_10µs:
                    time *= 1e-5;
                    break;
                case (int)DXMEnums.ExposureBase.Base_100µs:
                    time *= 1e-4;
                    break;
                case (int)DXMEnums.ExposureBase.Base_1ms:
                    time *= 1e-3;
                    break;
                case (int)DXMEnums.ExposureBase.Base_10ms:
                    time *= 1e-2;
                    break;
                case (int)DXMEnums.ExposureBase.Base_100ms:
                    time *= 1e-1;
                    break;
                case (int)DXMEnums.ExposureBase.Base_1s:
                    time *= 1.0;
                    break;
            }
            if (time < 0)
            {
                return "";
            }
            // Below 1 ms whole microseconds are shown; up to 1 s milliseconds with two, one or no
            // decimals; above that seconds the same way. Negative times give an empty string. The
            // decimal separator follows the current culture, which the Set parser accepts either
            // way.
            if (time < 10e-6)
            {
                return (time * 1e+6).ToString("0 µs");
            }
            else if (time < 100e-6)
            {
                return (time * 1e+6).ToString("0 µs");
            }
            else if (time < 1e-3)
            {
                return (time * 1e+6).ToString("0 µs");
            }
            else if (time < 10e-3)
            {
                return (time * 1e+3).ToString("0.00 ms");
            }
            else if (time < 100e-3)
            {
                return (time * 1e+3).ToString("0.0 ms");
            }
            else if (time < 1)
            {
                return (time * 1000).ToString("0 ms");
            }
            else if (time < 10)
            {
                return time.ToString("0.00 s");
            }
            else if (time < 100)
            {
                return time.ToString("0.0 s");
            }
            else
            {
                return time.ToString("0 s");
            }
        }
        /// <summary>
        /// Picks the finest base that keeps the counter below roughly 1000. Example: 0.0375 s gives
        /// Base_100µs with counter 375. Convert.ToUInt32 rounds to the nearest integer, with halves
        /// going to even. freeRunning is true below 1 ms or above readoutTime. The method always
        /// returns true, and anything at or above 10000 s becomes 10000 at Base_1s.
        /// </summary>
        public bool TimeToCameraValues(Double time, out byte baseValue, out UInt32 counterValue, out bool freeRunning)
        {
            baseValue = 0;
            counterValue = 0;
            freeRunning = false;
            // readoutTime stays 0 while no readout control was read, and then every time of at
            // least 1 ms also counts as free running.
            if (time < 1e-3 || time > readoutTime)
            {
                freeRunning = true;
            }

            if (time < 1e-3)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1µs);
                counterValue = Convert.ToUInt32(time * 1.0e6);
                return true;
            }
            if (time < 10e-3)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_10µs);
                counterValue = Convert.ToUInt32(time * 1.0e5);
                return true;
            }
            if (time < 100e-3)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_100µs);
                counterValue = Convert.ToUInt32(time * 1.0e4);
                return true;
            }
            if (time < 1)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1ms);
                counterValue = Convert.ToUInt32(time * 1.0e3);
                return true;
            }
            if (time < 10)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_10ms);
                counterValue = Convert.ToUInt32(time * 1.0e2);
                return true;
            }
            if (time < 100)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_100ms);
                counterValue = Convert.ToUInt32(time * 1.0e1);
                return true;
            }
            // Both the 1 to 1000 s and the 1000 to 10000 s ranges use Base_1s with the rounded
            // whole number of seconds, e.g. 2500.4 s gives counter 2500.
            if (time < 1000)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1s);
                counterValue = Convert.ToUInt32(time * 1.0);
                return true;
            }
            if (time < 10000)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1s);
                counterValue = Convert.ToUInt32(time * 1.0);
                return true;
            }
            
            baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1s);
            counterValue = 10000;
            return true;
        }
        /// <summary>
        /// Slider position set in the constructor.
        /// </summary>
        private int startValue;
        /// <summary>
        /// LUT holder taken in GetControls; most conversions between slider index, seconds and
        /// camera values are skipped while it is null.
        /// </summary>
        private DXMExposureTimeExponControl dxmExpTimeControl = null;
        private KExposureTime kExpTime;
        /// <summary>
        /// True while UpdateExposure pushes camera values into the UI, so the slider and
        /// radio-button handlers do not write them back to the camera.
        /// </summary>
        private bool updateState = false;
        /// <summary>
        /// Reciprocal of the camera's pixel-clock value, used as seconds per count for readoutTime
        /// and for Base_PixelClock.
        /// </summary>
        private double pixelClock;
        private double readoutTime;
        /// <summary>
        /// The user's last mode choice, needed because both trigger modes are written to the camera
        /// as the same value.
        /// </summary>
        private LogicalExposureMode logExpMode = LogicalExposureMode.FreeRunning;
        /// <summary>
        /// True while an exposure over 2 s is shown; received images reset the counter only then.
        /// </summary>
        private bool bShowProgressbar = false;
        /// <summary>
        /// Progress counter advanced by 10 per timer tick and reset to zero at each received image.
        /// </summary>
        private int progressbarCounter = 0;
        private double dExposureTime;
        private ResourceManager resourceManager;
    }
}
