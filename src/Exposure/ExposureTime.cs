/*
 * Lets a user view and set a camera's exposure time and exposure mode through a slider and three
 * radio buttons, kept in step with the camera controls of a DXMComponent. Assigning Component
 * subscribes to the component's state and image events. Once the component is initialized,
 * GetControls fetches the exposure, mode, readout-time and pixel-clock controls and a lookup table
 * that maps slider indices to camera base/counter pairs. Camera-side changes go through
 * UpdateExposure into the slider and buttons with updateState raised. User changes go through
 * ExpTimeChanged and ExpModeChanged into SetExpTime, which writes back to the camera.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Reflection;
using System.Resources;

using System.Text;
using System.Windows.Forms;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls.General;
using de.belderio.VideoLibrary.Controls;
namespace de.belderio.VideoLibrary.Source.DXM.Controls.Exposure {
  public class ExposureTime : UserControl {
    DXMComponent dxmComponent = null;

    KVL_Exposure exposureCtrl = null;
    KVL_Enum expModeCtrl = null;
    KVL_UInt32 readoutTimeCtrl = null;
    KVL_UInt32 pixelClockCtrl = null;

    /// <summary>
    /// Slider index range, 0 to 511, given to the trackbar in the constructor and again in
    /// GetControls; an index is a position in ExpTimeLUT, not a time.
    /// </summary>
    ushort min = 0;
    ushort max = 511;
    int startValue = 0;
    
    private DXMExposureTimeExponControl dxmExpTimeControl = null;
    private KExposureTime kExpTime;

    /// <summary>
    /// Raised only while UpdateExposure copies camera values into the UI, so the change handlers
    /// those assignments fire can tell them from user input.
    /// </summary>
    bool updateState = false;

    /// <summary>
    /// Holds the clock period (1 / clock), not the clock itself, so readoutTime is register count
    /// times period.
    /// </summary>
    double pixelClock;
    double readoutTime;

    /// <summary>
    /// Last mode the user picked; the camera mode alone cannot tell internal from external trigger,
    /// so UpdateExposure reads this to choose the button.
    /// </summary>
    LogicalExposureMode logExpMode;

    bool bShowProgressbar = false;
    int progressbarCounter;

    double dExposureTime = 0;

    System.Resources.ResourceManager resourceManager;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox groupBoxTime;
    public TrackBarWithLabel trackBarWithLabel_Time;
    private System.Windows.Forms.Timer timer;
    private System.Windows.Forms.GroupBox groupBoxMode;
    private System.Windows.Forms.RadioButton radioButtonInternalTrigger;
    private System.Windows.Forms.RadioButton radioButtonFreeRunning;
    private System.Windows.Forms.RadioButton radioButtonExternalTrigger;
    private System.Windows.Forms.ProgressBar progressBarExposure;
    private System.Windows.Forms.Timer exposureTimer;

    #region Events
    protected void OnExposureModeEvent(ExposureModeEventArgs args) {
      if(ExposureModeEvent != null) ExposureModeEvent(this, args);
    }

    public void ExposureChangedEvent(object sender, KVL_PropertyEventArgs args) {
      if(expModeCtrl != null && exposureCtrl != null) {
        UpdateExposure();
      }
    }
    public void ExpModeChangedEvent(object sender, KVL_PropertyEventArgs args) {
      if(expModeCtrl != null && exposureCtrl != null) {
        UpdateExposure();
      }
    }

    public void ReadoutTimeChangedEvent(object sender, KVL_PropertyEventArgs args) {
      if(pixelClockCtrl != null && readoutTimeCtrl != null) {
        // Example: a clock of 40 gives a period of 0.025, and a readout register of 1000 then
        // gives readoutTime 25; a zero clock gives infinity in double arithmetic, not an
        // exception.
        pixelClock = 1.0 / pixelClockCtrl.Current;
        readoutTime = readoutTimeCtrl.Current * pixelClock;
        if(expModeCtrl != null && exposureCtrl != null) {
          UpdateExposure();
        }
      }
    }

    private void PixelClockChangedEvent(object sender, KVL_PropertyEventArgs args) {
      if(pixelClockCtrl != null && readoutTimeCtrl != null) {
        pixelClock = 1.0 / pixelClockCtrl.Current;
        readoutTime = readoutTimeCtrl.Current * pixelClock;
        if(expModeCtrl != null && exposureCtrl != null) {
          UpdateExposure();
        }
      }
    }
    #endregion

    #region Events
    public event ExposureModeEventHandler ExposureModeEvent;
    public class ExposureModeEventArgs: EventArgs {
      public LogicalExposureMode logExposureMode;
      public ExposureModeEventArgs(LogicalExposureMode logExposureMode) {
        this.logExposureMode = logExposureMode;
      }
    }
    public delegate void ExposureModeEventHandler(object sender, ExposureModeEventArgs args);

    #endregion Events

    private void UpdateExposure() {
      // Camera events may arrive on another thread; Invoke re-runs this method synchronously on
      // the UI thread before any control is touched.
      if(trackBarWithLabel_Time.trackBar.InvokeRequired) {
        Invoke(new UpdateExposureDelegate(this.UpdateExposure));
        return;
      }
      kExpTime = exposureCtrl.Current;
      if(dxmExpTimeControl != null) {
        // ReadoutTime is set before ToIndexValue, so the index is computed with the current
        // readout time.
        dxmExpTimeControl.ExpTimeLUT.ReadoutTime = readoutTime;
        int val = dxmExpTimeControl.ExpTimeLUT.ToIndexValue(kExpTime.exBase, kExpTime.exCounter);
        // updateState marks a value pushed from the camera, so ExpTimeChanged skips SetExpTime
        // and does not write it, or the slider maximum an index above the range is clamped to,
        // back to the camera.
        updateState = true;
        // Setting Value fires ExpTimeChanged, which skips SetExpTime because updateState is raised
        // but still updates the progress bar.
        if(val > trackBarWithLabel_Time.trackBar.Maximum) trackBarWithLabel_Time.trackBar.Value = trackBarWithLabel_Time.trackBar.Maximum;
        else {
          trackBarWithLabel_Time.trackBar.Value = val;
        }
        if(expModeCtrl != null) {
          if(expModeCtrl.Current == (ushort)(DXMEnums.ExpMode.FrameOnDemand) ||
             expModeCtrl.Current == (ushort)(DXMEnums.ExpMode.ResetRestart)) {
            dxmExpTimeControl.ExpTimeLUT.TriggerMode = true;
            // FrameOnDemand and ResetRestart both count as trigger modes; which trigger button is
            // checked depends only on logExpMode, and logExpMode is not changed here.
            if(this.logExpMode == LogicalExposureMode.ExternalTrigger) {
              radioButtonExternalTrigger.Checked = true;
            }
            else {
              radioButtonInternalTrigger.Checked = true;
            }
          }
          else {
            dxmExpTimeControl.ExpTimeLUT.TriggerMode = false;
            // Checked with updateState raised, so ExpModeChanged returns early and does not write
            // the mode and exposure back to the camera.
            radioButtonFreeRunning.Checked = true;
          }
        }
        updateState = false;
      }
      // Runs whether or not a lookup table exists, so the slider follows the camera control's
      // enabled state either way.
      trackBarWithLabel_Time.Enabled = exposureCtrl.Enabled;
    }

    private delegate void UpdateExposureDelegate();

    /// <summary>
    /// Turns a slider index into display text through the lookup table; when no table is present,
    /// or when the target is not a string, e.Value is left unchanged.
    /// </summary>
    private void binding_Format(object sender, ConvertEventArgs e) {
      if(e.DesiredType == typeof(string)) {
        if(dxmExpTimeControl != null) {
          double value = dxmExpTimeControl.ExpTimeLUT[Convert.ToInt32(e.Value)];
          e.Value = dxmExpTimeControl.ExpTimeLUT.ToString(value);
        }
      }
    }

    public void SetTrackBarFormatHandler(ConvertEventHandler formatHandler) {
      trackBarWithLabel_Time.SetFormatHandler(formatHandler);
    }

    public ExposureTime() {
      resourceManager = new ResourceManager("de.belderio.VideoLibrary.Source.DXM.Controls.StringTable", Assembly.GetExecutingAssembly());
      InitializeComponent();
      trackBarWithLabel_Time.trackBar.Minimum = (int)min;
      trackBarWithLabel_Time.trackBar.Maximum = (int)max;
      // ValueChanged is hooked only after this, so the initial value does not reach ExpTimeChanged
      // or the camera.
      trackBarWithLabel_Time.trackBar.Value = startValue;
      this.trackBarWithLabel_Time.BackColor = this.BackColor;
      trackBarWithLabel_Time.trackBar.ValueChanged += new EventHandler(ExpTimeChanged);
      SetTrackBarFormatHandler(new ConvertEventHandler(binding_Format));
    }

    [ToolboxItem(true)]
    public DXMComponent Component {
      get {
        return dxmComponent;
      }
      // The previous component and its camera controls are let go before the new one is
      // subscribed, so assigning a component again does not subscribe twice.
      set {
        if(dxmComponent != null) {
          dxmComponent.ComponentState -= new ComponentStateEventHandler(DxmComponentStateChanged);
          dxmComponent.ImageReceive -= new DXMComponent.ImageReceiveHandler(ExposureStartedEvent);
          DxmComponentStateChanged(dxmComponent, new ComponentStateEventArgs(false));
        }
        dxmComponent = value;
        if(dxmComponent != null) {
          dxmComponent.ComponentState += new ComponentStateEventHandler(DxmComponentStateChanged);
          dxmComponent.ImageReceive += new DXMComponent.ImageReceiveHandler(ExposureStartedEvent);
          // An uninitialized component is handled later by DxmComponentStateChanged when it
          // reports initialized.
          if(dxmComponent.Initialized) {
            GetControls();
          }
        }
      }
    }

    /// <summary>
    /// Reads the base camera control's sub-controls, picks the mode labels by camera type, and
    /// subscribes to each control that is present. The pixel clock is read before the readout time
    /// because readoutTime uses pixelClock. Without a pixel-clock control, pixelClock keeps its
    /// earlier value, which starts at 0. The lookup table is taken, and exposure and mode are
    /// subscribed, only when exposure, mode and readout controls all exist; otherwise the slider is
    /// disabled.
    /// </summary>
    private void GetControls() {
      DXMBaseControl baseCtrl = dxmComponent.BaseCameraControl;
      if(baseCtrl != null) {
        if(baseCtrl.IsSigningCamera) {
          this.radioButtonInternalTrigger.Text = this.resourceManager.GetString("exposureModeIntSign");
          this.radioButtonExternalTrigger.Text = this.resourceManager.GetString("exposureModeExtSign");
        } else {
          this.radioButtonInternalTrigger.Text = this.resourceManager.GetString("exposureModeIntTrigger");
          this.radioButtonExternalTrigger.Text = this.resourceManager.GetString("exposureModeExtTrigger");
        }
        exposureCtrl = baseCtrl.Exposure;
        expModeCtrl = baseCtrl.ExposureMode;
        readoutTimeCtrl = baseCtrl.ReadoutTime;
        pixelClockCtrl = baseCtrl.PixelClock;

        if(pixelClockCtrl != null) {
          pixelClock = 1.0 / pixelClockCtrl.Current;
          pixelClockCtrl.PropertyChanged += new KVL_PropertyEventHandler(PixelClockChangedEvent);
        }
          
        if(readoutTimeCtrl != null) {
          readoutTime = readoutTimeCtrl.Current * pixelClock;
          readoutTimeCtrl.PropertyChanged += new KVL_PropertyEventHandler(ReadoutTimeChangedEvent);
        }

        if(exposureCtrl != null && expModeCtrl != null && readoutTimeCtrl != null) {
          dxmExpTimeControl = baseCtrl.DxmExposureTimeExponControl;

          exposureCtrl.PropertyChanged += new KVL_PropertyEventHandler(ExposureChangedEvent);
          expModeCtrl.PropertyChanged += new KVL_PropertyEventHandler(ExpModeChangedEvent);
          trackBarWithLabel_Time.trackBar.Minimum = (int)min;
          trackBarWithLabel_Time.trackBar.Maximum = (int)max;
          UpdateExposure();
        }
        else {
          trackBarWithLabel_Time.Enabled = false;
        }
      }
    }

    private void DxmComponentStateChanged(object sender, ComponentStateEventArgs e) {
      if(e.initialized) {
        // Fetches controls only when all four are null, so a partial set left by an earlier
        // GetControls is not fetched again.
        if(exposureCtrl == null && expModeCtrl == null && readoutTimeCtrl == null && pixelClockCtrl == null && dxmComponent != null) {
          GetControls();
        }
      }
      else {
        if(exposureCtrl != null) {
          // A new delegate for the same target and method compares equal, so this removes the
          // handler added in GetControls. dxmExpTimeControl is kept here; SetExpTime then still
          // converts values but writes nothing because exposureCtrl is null.
          exposureCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ExposureChangedEvent);
        }
        exposureCtrl = null;
        if(expModeCtrl != null) {
          expModeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ExpModeChangedEvent);
        }
        expModeCtrl = null;
        if(readoutTimeCtrl != null) {
          readoutTimeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ReadoutTimeChangedEvent);
        }
        readoutTimeCtrl = null;
        if(pixelClockCtrl != null) {
          pixelClockCtrl.PropertyChanged -= new KVL_PropertyEventHandler(PixelClockChangedEvent);
        }
        pixelClockCtrl = null;
      }
    }
    
    private void ExposureStartedEvent(object sender, EventArgs args) {
      // Each received image restarts the progress bar count while long-exposure display is on.
      if(expModeCtrl != null && bShowProgressbar) { 
        progressbarCounter = 0; 
      }
    }
    /// <summary>
    /// The counter grows by 10 per tick and stops moving the bar once it passes Maximum; the timer
    /// keeps running.
    /// </summary>
    private void exposureTimer_Tick(object sender, EventArgs e) {
      progressbarCounter += 10;
      if(progressbarCounter <= progressBarExposure.Maximum) progressBarExposure.Value = progressbarCounter;
    }

    /// <summary>
    /// CheckedChanged fires for the button being unchecked as well as the one being checked; only
    /// the checked sender acts. The event is raised even when no lookup table is present.
    /// </summary>
    private void ExpModeChanged(object sender, EventArgs e) {
      if(updateState) return;
      RadioButton rbCurrent = (sender as RadioButton);
      if(rbCurrent.Checked && rbCurrent == radioButtonFreeRunning) {
        this.logExpMode = LogicalExposureMode.FreeRunning;
        if(dxmExpTimeControl != null) {
          // SetExpTime may replace this with FreeRunningSequential, depending on the free-running
          // flag the table returns for the current index.
          if(expModeCtrl != null) expModeCtrl.Current = (byte)(DXMEnums.ExpMode.FreeRunningParallel);
          dxmExpTimeControl.ExpTimeLUT.TriggerMode = false;
          SetExpTime(trackBarWithLabel_Time.trackBar.Value);
        }
        OnExposureModeEvent(new ExposureModeEventArgs(this.logExpMode));
      }
      else if(rbCurrent.Checked && rbCurrent == radioButtonInternalTrigger) {
        this.logExpMode = LogicalExposureMode.InternalTrigger;
        if(dxmExpTimeControl != null) {
          // Internal and external trigger write the same camera mode and differ only in logExpMode
          // and the raised event.
          if(expModeCtrl != null) expModeCtrl.Current = (byte)(DXMEnums.ExpMode.ResetRestart);
          dxmExpTimeControl.ExpTimeLUT.TriggerMode = true;
          SetExpTime(trackBarWithLabel_Time.trackBar.Value);
        }
        OnExposureModeEvent(new ExposureModeEventArgs(this.logExpMode));
      }
      else if(rbCurrent.Checked && rbCurrent == radioButtonExternalTrigger) {
        this.logExpMode = LogicalExposureMode.ExternalTrigger;
        if(dxmExpTimeControl != null) {
          if(expModeCtrl != null) expModeCtrl.Current = (byte)(DXMEnums.ExpMode.ResetRestart);
          dxmExpTimeControl.ExpTimeLUT.TriggerMode = true;
          SetExpTime(trackBarWithLabel_Time.trackBar.Value);
        }
        OnExposureModeEvent(new ExposureModeEventArgs(this.logExpMode));
      }
    }

    private void ExpTimeChanged(object sender, EventArgs e) {
      TrackBar senderTrackBar = (sender as TrackBar);
      if(!this.updateState){
        SetExpTime(senderTrackBar.Value);
      }
      ShowProgressbar(senderTrackBar.Value);
      
    }

    /// <summary>
    /// Shows the bar only for table values above 2. With an Interval of 100, a value of 3 gives
    /// Maximum = 3 × 10000 / 100 = 300, reached after 30 ticks of 10, which is 3000 ms. For any
    /// Interval the bar fills after value × 1000 ms of ticks.
    /// </summary>
    private void ShowProgressbar(int value) {
      if(dxmExpTimeControl != null) {
        dExposureTime = dxmExpTimeControl.ExpTimeLUT[value];
        if(dExposureTime > 2) {
          bShowProgressbar = true;
          progressBarExposure.Visible = true;
          progressBarExposure.Maximum = (int)((dExposureTime * 10000) / exposureTimer.Interval);
          progressbarCounter = 0;
          progressBarExposure.Value = 0;
          exposureTimer.Start();
        }
        else {
          exposureTimer.Stop();
          bShowProgressbar = false;
          progressBarExposure.Visible = false;
        }
      }
    }

    /// <summary>
    /// Converts a slider index to the camera's base/counter pair. In free-running mode the table's
    /// flag picks sequential or parallel readout, and the mode is written before the exposure.
    /// Trigger modes keep the mode set in ExpModeChanged.
    /// </summary>
    private void SetExpTime(int value) {
      if(dxmExpTimeControl != null) {
        byte newBase = 0;
        uint newCounter = 0;
        bool freeRunning = false;
        dxmExpTimeControl.ExpTimeLUT.ToCameraValues(value, out newBase, out newCounter,out freeRunning);
        if(exposureCtrl != null && expModeCtrl != null) {
          if(dxmExpTimeControl.ExpTimeLUT.TriggerMode == false) {
            if(freeRunning == true) expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningSequential);
            else expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningParallel);
          }
          KExposureTime expTime = new KExposureTime();
          expTime.exBase = newBase;
          expTime.exCounter = newCounter;
          exposureCtrl.Current = expTime;
        }
      }
    }

    private void ExposureTime_BackColorChanged(object sender, EventArgs e) {
      trackBarWithLabel_Time.BackColor = this.BackColor;
    }

    protected override void Dispose(bool disposing) {
      // Setting Component to null unsubscribes from the component and its camera controls.
      if(disposing) Component = null;
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// All three radio buttons share ExpModeChanged, and exposureTimer ticks go to
    /// exposureTimer_Tick. Sizes, positions and texts come from the control's resources, and
    /// exposureTimer keeps the default Interval.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExposureTime));
      this.groupBoxTime = new System.Windows.Forms.GroupBox();
      this.progressBarExposure = new System.Windows.Forms.ProgressBar();
      this.trackBarWithLabel_Time = new TrackBarWithLabel();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.groupBoxMode = new System.Windows.Forms.GroupBox();
      this.radioButtonExternalTrigger = new System.Windows.Forms.RadioButton();
      this.radioButtonInternalTrigger = new System.Windows.Forms.RadioButton();
      this.radioButtonFreeRunning = new System.Windows.Forms.RadioButton();
      this.exposureTimer = new System.Windows.Forms.Timer(this.components);
      this.groupBoxTime.SuspendLayout();
      this.groupBoxMode.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxTime
      // 
      this.groupBoxTime.AccessibleDescription = null;
      this.groupBoxTime.AccessibleName = null;
      resources.ApplyResources(this.groupBoxTime, "groupBoxTime");
      this.groupBoxTime.BackgroundImage = null;
      this.groupBoxTime.Controls.Add(this.progressBarExposure);
      this.groupBoxTime.Controls.Add(this.trackBarWithLabel_Time);
      this.groupBoxTime.Font = null;
      this.groupBoxTime.Name = "groupBoxTime";
      this.groupBoxTime.TabStop = false;
      // 
      // progressBarExposure
      // 
      this.progressBarExposure.AccessibleDescription = null;
      this.progressBarExposure.AccessibleName = null;
      resources.ApplyResources(this.progressBarExposure, "progressBarExposure");
      this.progressBarExposure.BackgroundImage = null;
      this.progressBarExposure.Font = null;
      this.progressBarExposure.Name = "progressBarExposure";
      this.progressBarExposure.Step = 1;
      this.progressBarExposure.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      // 
      // trackBarWithLabel_Time
      // 
      this.trackBarWithLabel_Time.AccessibleDescription = null;
      this.trackBarWithLabel_Time.AccessibleName = null;
      resources.ApplyResources(this.trackBarWithLabel_Time, "trackBarWithLabel_Time");
      this.trackBarWithLabel_Time.BackColor = System.Drawing.SystemColors.Control;
      this.trackBarWithLabel_Time.BackgroundImage = null;
      this.trackBarWithLabel_Time.Font = null;
      this.trackBarWithLabel_Time.Name = "trackBarWithLabel_Time";
      // 
      // groupBoxMode
      // 
      this.groupBoxMode.AccessibleDescription = null;
      this.groupBoxMode.AccessibleName = null;
      resources.ApplyResources(this.groupBoxMode, "groupBoxMode");
      this.groupBoxMode.BackgroundImage = null;
      this.groupBoxMode.Controls.Add(this.radioButtonExternalTrigger);
      this.groupBoxMode.Controls.Add(this.radioButtonInternalTrigger);
      this.groupBoxMode.Controls.Add(this.radioButtonFreeRunning);
      this.groupBoxMode.Font = null;
      this.groupBoxMode.Name = "groupBoxMode";
      this.groupBoxMode.TabStop = false;
      // 
      // radioButtonExternalTrigger
      // 
      this.radioButtonExternalTrigger.AccessibleDescription = null;
      this.radioButtonExternalTrigger.AccessibleName = null;
      resources.ApplyResources(this.radioButtonExternalTrigger, "radioButtonExternalTrigger");
      this.radioButtonExternalTrigger.BackgroundImage = null;
      this.radioButtonExternalTrigger.Font = null;
      this.radioButtonExternalTrigger.Name = "radioButtonExternalTrigger";
      this.radioButtonExternalTrigger.TabStop = true;
      this.radioButtonExternalTrigger.UseVisualStyleBackColor = true;
      this.radioButtonExternalTrigger.CheckedChanged += new System.EventHandler(this.ExpModeChanged);
      // 
      // radioButtonInternalTrigger
      // 
      this.radioButtonInternalTrigger.AccessibleDescription = null;
      this.radioButtonInternalTrigger.AccessibleName = null;
      resources.ApplyResources(this.radioButtonInternalTrigger, "radioButtonInternalTrigger");
      this.radioButtonInternalTrigger.BackgroundImage = null;
      this.radioButtonInternalTrigger.Font = null;
      this.radioButtonInternalTrigger.Name = "radioButtonInternalTrigger";
      this.radioButtonInternalTrigger.TabStop = true;
      this.radioButtonInternalTrigger.UseVisualStyleBackColor = true;
      this.radioButtonInternalTrigger.CheckedChanged += new System.EventHandler(this.ExpModeChanged);
      // 
      // radioButtonFreeRunning
      // 
      this.radioButtonFreeRunning.AccessibleDescription = null;
      this.radioButtonFreeRunning.AccessibleName = null;
      resources.ApplyResources(this.radioButtonFreeRunning, "radioButtonFreeRunning");
      this.radioButtonFreeRunning.BackgroundImage = null;
      this.radioButtonFreeRunning.Font = null;
      this.radioButtonFreeRunning.Name = "radioButtonFreeRunning";
      this.radioButtonFreeRunning.TabStop = true;
      this.radioButtonFreeRunning.UseVisualStyleBackColor = true;
      this.radioButtonFreeRunning.CheckedChanged += new System.EventHandler(this.ExpModeChanged);
      // 
      // exposureTimer
      // 
      this.exposureTimer.Tick += new System.EventHandler(this.exposureTimer_Tick);
      // 
      // ExposureTime
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add(this.groupBoxMode);
      this.Controls.Add(this.groupBoxTime);
      this.Font = null;
      this.Name = "ExposureTime";
      this.BackColorChanged += new System.EventHandler(this.ExposureTime_BackColorChanged);
      this.groupBoxTime.ResumeLayout(false);
      this.groupBoxMode.ResumeLayout(false);
      this.groupBoxMode.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
