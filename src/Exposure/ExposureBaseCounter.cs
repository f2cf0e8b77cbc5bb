/*
 * Shows a camera's exposure time as a counter track bar, a base (unit) combo box and an
 * exposure-mode radio group, and keeps them in step with the camera's properties in both
 * directions. Assigning Component hooks the component's state event. Once the component is
 * initialized, GetControls reads the exposure, pixel clock and exposure-mode properties, sets the
 * track bar range, fills the combo and subscribes to property changes. Camera changes come back
 * through ExposureChangedEvent and ExposureModeChangedEvent, which refresh the controls with
 * updateState raised so the refresh is not written back. User edits in CounterChanged, BaseChanged
 * and ModeChanged write a new value straight to the camera property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Controls;
using de.belderio.VideoLibrary.Controls.General;
using de.belderio.VideoLibrary.Common;

using de.belderio.VideoLibrary.Source.DXM.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Exposure
{
    /// <summary>
    /// Base control extended for DxM
    /// </summary>
    public class ExposureBaseCounter : UserControl
    {
        /// <summary>
        /// The component whose base camera control supplies the properties; the Component setter
        /// assigns it and also moves the state-event subscription to the new component.
        /// </summary>
        private DXMComponent dxmComponent;

        /// <summary>
        /// Camera properties read by GetControls; each stays null while no initialized component
        /// supplies it, and the event handlers check for null before using one.
        /// </summary>
        private KVL_Enum expModeCtrl = null;
        private KVL_Exposure exposureCtrl = null;
        private KVL_UInt32 pixelClockCtrl = null;

        /// <summary>
        /// Track bar range and value used until GetControls replaces them with the camera's
        /// minimum, maximum and current counter.
        /// </summary>
        private int min = 0;
        private int max = 1023;
        private int startValue = 0;
        
        /// <summary>
        /// Exposure base seen on the last refresh; UpdateExposure rewrites the text box only when
        /// the camera's base differs from it.
        /// </summary>
        private byte oldExposureBase;
        /// <summary>
        /// Raised while UpdateExposure sets the track bar and combo, so their change handlers
        /// return without writing to the camera.
        /// </summary>
        private bool updateState = false;
        /// <summary>
        /// Last pixel clock read from the camera, used to turn pixel-clock counts into seconds;
        /// UpdateExposure and binding_Format refresh it whenever the property exists.
        /// </summary>
        private uint pixelClock;

        /// <summary>
        /// Applies the default range before any camera is attached, then wires the front-end
        /// handlers once InitializeComponent has created the controls they need.
        /// </summary>
        public ExposureBaseCounter()
        {
            InitializeComponent();

            trackBarWithLabel_Counter.BackColor = this.BackColor;

            trackBarWithLabel_Counter.trackBar.Minimum = this.min;
            trackBarWithLabel_Counter.trackBar.Maximum = this.max;
            trackBarWithLabel_Counter.trackBar.Value = this.startValue;

            // Installs binding_Format as the track bar's formatter, so its bound counter is
            // formatted as a time in the current base.
            SetTrackBarFormatHandler(binding_Format);

            this.radioButtonFrs.CheckedChanged += new System.EventHandler(this.ModeChanged);
            this.radioButtonFrp.CheckedChanged += new System.EventHandler(this.ModeChanged);
            comboBox_Base.SelectedIndexChanged += new System.EventHandler(this.BaseChanged);
            // Registered after the range and start value are set, so those assignments raise no
            // CounterChanged.
            trackBarWithLabel_Counter.trackBar.ValueChanged+=new EventHandler(CounterChanged);
            this.radioButtonT.CheckedChanged += new System.EventHandler(this.ModeChanged);

        }

        [ToolboxItem(true)]
        public DXMComponent Component
        {
            // Assigning a component subscribes to its state changes. If it is already initialized,
            // the camera properties are read at once; otherwise DxmComponentStateChanged reads
            // them later. The previous component and its camera properties are let go first.
            set
            {
                if (dxmComponent != null)
                {
                    this.dxmComponent.ComponentState -= new ComponentStateEventHandler(DxmComponentStateChanged);
                    DxmComponentStateChanged(dxmComponent, new ComponentStateEventArgs(false));
                }
                dxmComponent = value;

                if (dxmComponent != null)
                {
                    this.dxmComponent.ComponentState += new ComponentStateEventHandler(DxmComponentStateChanged);
                    if (dxmComponent.Initialized) { GetControls(); }
                }
            }
            get
            {
                return this.dxmComponent;
            }
        }

        
        /// <summary>
        /// Reads the camera properties from the base camera control and sets up the controls from
        /// them; nothing happens when the base control is null, and the counter, combo or mode
        /// buttons are disabled when their property is absent. Each call adds property event
        /// handlers, so a second call without a release in between would subscribe them twice.
        /// </summary>
        private void GetControls()
        {
            DXMBaseControl bc = dxmComponent.BaseCameraControl;
            if(bc != null)
            {
                exposureCtrl = bc.Exposure;
                pixelClockCtrl = bc.PixelClock;
            
                if (pixelClockCtrl != null)
                {
                    pixelClock = pixelClockCtrl.Current;
                }

                if (exposureCtrl != null)
                {
                    exposureCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.ExposureChangedEvent);

                    // The camera's counter range becomes the track bar range; the current counter
                    // is stored in startValue, but the track bar position itself is set by
                    // UpdateExposure.
                    this.min = Convert.ToInt32(exposureCtrl.Min.exCounter);
                    this.max = Convert.ToInt32(exposureCtrl.Max.exCounter);
                    this.startValue = Convert.ToInt32(exposureCtrl.Current.exCounter);

                    trackBarWithLabel_Counter.trackBar.Minimum = this.min;
                    trackBarWithLabel_Counter.trackBar.Maximum = this.max;

                    // Seeding with the max base makes the first UpdateExposure rewrite the text
                    // box unless the camera already runs at the max base.
                    this.oldExposureBase = exposureCtrl.Max.exBase;

                    // Combo item N stands for base Min + N in CounterChanged, BaseChanged and
                    // UpdateExposure; the list runs up to and including the max base.
                    comboBox_Base.Items.Clear();
                    // Bounds are inclusive, so equal min and max bases still yield one entry; a
                    // base value with no case below adds no entry.
                    for (int pos = exposureCtrl.Min.exBase; pos <= exposureCtrl.Max.exBase; pos++)
                    {
                        switch (pos)
                        {
                            case (int)DXMEnums.ExposureBase.Base_PixelClock:
                                comboBox_Base.Items.Add(KVL_Exposure.baseEnum.ClockPeriod.ToString());
                                break;
                            case (int)DXMEnums.ExposureBase.Base_1µs:
                                comboBox_Base.Items.Add(KVL_Exposure.baseEnum.Microsecond.ToString());
                                break;
                            case (int)DXMEnums.ExposureBase.Base_10µs:
                                comboBox_Base.Items.Add(KVL_Exposure.baseEnum.TenMicrosecond.ToString());
                                break;
                            case (int)DXMEnums.ExposureBase.Base_100µs:
                                comboBox_Base.Items.Add(KVL_Exposure.baseEnum.HundredMicrosecond.ToString());
                                break;
                            case (int)DXMEnums.ExposureBase.Base_1ms:
                                comboBox_Base.Items.Add(KVL_Exposure.baseEnum.Millisecond.ToString());
                                break;
                            case (int)DXMEnums.ExposureBase.Base_10ms:
                                comboBox_Base.Items.Add(KVL_Exposure.baseEnum.TenMillisecond.ToString());
                                break;
                            case (int)DXMEnums.ExposureBase.Base_100ms:
                                comboBox_Base.Items.Add(KVL_Exposure.baseEnum.HundredMillisecond.ToString());
                                break;
                            case (int)DXMEnums.ExposureBase.Base_1s:
                                comboBox_Base.Items.Add(KVL_Exposure.baseEnum.Second.ToString());
                                break;
                            default: break;
                        }
                    }

                    // The current exposure is shown now only when a pixel clock property exists;
                    // otherwise the controls keep their defaults until the first exposure change
                    // event.
                    if (pixelClockCtrl != null)
                    {
                        UpdateExposure();
                    }
                }
                else
                { 
                    trackBarWithLabel_Counter.Enabled = false;
                    comboBox_Base.Enabled = false;
                }

                // The exposure mode is read whether or not an exposure property was found.
                expModeCtrl = bc.ExposureMode;
                if (expModeCtrl != null) 
                {
                    expModeCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.ExposureModeChangedEvent);
                    UpdateExposureMode();
                }
                else 
                { 
                    radioButtonFrp.Enabled = false;
                    radioButtonFrs.Enabled = false;
                    radioButtonT.Enabled = false;
                }
            }
        }

        

        #region event handler from library
        /// <summary>
        /// Called by the library when the exposure property changes, possibly off the UI thread;
        /// UpdateExposure moves itself onto the UI thread.
        /// </summary>
        public void ExposureChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (exposureCtrl != null)
            {
                UpdateExposure();
            }
        }

        private delegate void UpdateExposureDelegate();
        /// <summary>
        /// Copies the camera's exposure into the controls: enabled state, text for a new base,
        /// counter position and selected base. Invoke blocks until the UI thread has run this same
        /// method, and that re-entered call finds InvokeRequired false.
        /// </summary>
        private void UpdateExposure()
        {
            if (this.trackBarWithLabel_Counter.InvokeRequired)
            {
                this.Invoke(new UpdateExposureDelegate(UpdateExposure));
                return;
            }

            trackBarWithLabel_Counter.Enabled = exposureCtrl.Enabled;
            comboBox_Base.Enabled = exposureCtrl.Enabled;

            
            // The same counter under another base is another time, so the text box is rebuilt from
            // the current track bar position and the new base.
            if (this.oldExposureBase != exposureCtrl.Current.exBase)
            {
                double value = 0.0;
                switch (exposureCtrl.Current.exBase)
                {
                    case (byte)DXMEnums.ExposureBase.Base_PixelClock:
                        // If the pixel clock property is missing, the last known clock is used.
                        if (pixelClockCtrl != null)
                        {
                            pixelClock = pixelClockCtrl.Current;
                        }
                        // Dividing the count by the clock treats the clock as ticks per second; a
                        // clock of 0 makes the double division yield infinity (NaN at counter 0)
                        // rather than throw.
                        value = 1.0 / pixelClock;
                        value *= trackBarWithLabel_Counter.trackBar.Value;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_1µs:
                        // Each divisor turns counts of its base into seconds; for example, counter
                        // 250 at the 1ms base gives 0.25, shown as "0.25 s".
                        value = trackBarWithLabel_Counter.trackBar.Value / 1000000.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_10µs:
                        value = trackBarWithLabel_Counter.trackBar.Value / 100000.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_100µs:
                        value = trackBarWithLabel_Counter.trackBar.Value / 10000.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_1ms:
                        value = trackBarWithLabel_Counter.trackBar.Value / 1000.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_10ms:
                        value = trackBarWithLabel_Counter.trackBar.Value / 100.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_100ms:
                        value = trackBarWithLabel_Counter.trackBar.Value / 10.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_1s:
                        value = trackBarWithLabel_Counter.trackBar.Value;
                        break;
                }
                this.trackBarWithLabel_Counter.textBox.Text = ScaleTimeValues(value, (int)exposureCtrl.Current.exBase);
            }
            



            // Counter and base are set with updateState raised, so CounterChanged and BaseChanged
            // do not write a mix of the new counter and the old base back to the camera.
            KExposureTime current = exposureCtrl.Current;
            updateState = true;
            // Setting the value raises ValueChanged synchronously, so CounterChanged runs here and
            // returns because updateState is set.
            trackBarWithLabel_Counter.trackBar.Value = Convert.ToInt32(current.exCounter);

            // The combo index is the base's offset from the minimum base; for example, min base 1
            // and current base 3 select index 2.
            comboBox_Base.SelectedIndex = (int)current.exBase - exposureCtrl.Min.exBase;
            updateState = false;
            oldExposureBase = exposureCtrl.Current.exBase;
        }
        

        public void ExposureModeChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (expModeCtrl != null)
            {
                UpdateExposureMode();
            }
        }

        /// <summary>
        /// Mirrors the camera's exposure mode in the radio group; Zero unchecks all three buttons,
        /// and a value with no case leaves the buttons as they were.
        /// </summary>
        private void UpdateExposureMode()
        {
            radioButtonFrp.Enabled = expModeCtrl.Enabled;
            radioButtonFrs.Enabled = expModeCtrl.Enabled;
            radioButtonT.Enabled = expModeCtrl.Enabled;
            switch (expModeCtrl.Current)
            {
                case (byte)DXMEnums.ExpMode.Zero:
                    radioButtonFrp.Checked = false;
                    radioButtonFrs.Checked = false;
                    radioButtonT.Checked = false;
                    break;
                case (byte)DXMEnums.ExpMode.FreeRunningParallel: radioButtonFrp.Checked = true; break;
                case (byte)DXMEnums.ExpMode.FreeRunningSequential: radioButtonFrs.Checked = true; break;
                case (byte)DXMEnums.ExpMode.ResetRestart: radioButtonT.Checked = true; break;
            }
        }

        /// <summary>
        /// Formats a time in seconds, choosing the unit and number of decimals first by base and
        /// then by magnitude, so finer bases show more decimals; a base with no case returns the
        /// empty string.
        /// </summary>
        private string ScaleTimeValues(double value, int exposureBase)
        {
            string timeString = "";
            switch (exposureBase)
            {
                case (int)DXMEnums.ExposureBase.Base_PixelClock:
                    // For example, 100 counts of a 40,000,000 clock give 0.0000025, which is below
                    // 0.00001 and prints as "2.50 µs".
                    if (value < 0.000001) { timeString = (value * 1000000.0).ToString("0.000 µs"); }
                    else if (value < 0.00001) { timeString = (value * 1000000.0).ToString("0.00 µs"); }
                    else if (value < 0.0001) { timeString = (value * 1000000.0).ToString("0.0 µs"); }
                    else if (value < 0.001) { timeString = (value * 1000.0).ToString("0.00 ms"); }
                    else if (value < 0.01) { timeString = (value * 1000.0).ToString("0.0 ms"); }
                    else if (value < 0.1) { timeString = (value * 1000.0).ToString("0 ms"); }
                    else { timeString = value.ToString("0.00 s"); }
                    break;
                case (int)DXMEnums.ExposureBase.Base_1µs:
                    // For example, 0.00005 prints as "50 µs" and 0.0005 prints as "0.500 ms".
                    if (value < 0.0001) { timeString = (value * 1000000.0).ToString("0 µs"); }
                    else if (value < 0.001) { timeString = (value * 1000.0).ToString("0.000 ms"); }
                    else if (value < 0.01) { timeString = (value * 1000.0).ToString("0.00 ms"); }
                    else if (value < 0.1) { timeString = (value * 1000.0).ToString("0.0 ms"); }
                    else { timeString = value.ToString("0.00 s"); }
                    break;
                case (int)DXMEnums.ExposureBase.Base_10µs:
                    if (value < 0.001) { timeString = (value * 1000.0).ToString("0.00 ms"); }
                    else if (value < 0.01) { timeString = (value * 1000.0).ToString("0.00 ms"); }
                    else if (value < 0.1) { timeString = (value * 1000.0).ToString("0.0 ms"); }
                    else if (value < 1) { timeString = value.ToString("0.00 s"); }
                    else if (value < 10) { timeString = value.ToString("0.0 s"); }
                    else { timeString = value.ToString("0 s"); }
                    break;
                case (int)DXMEnums.ExposureBase.Base_100µs:
                    // For example, 250 counts of the 100µs base give 0.025, printed as "25.0 ms",
                    // and 2.5 prints as "2.5 s".
                    if (value < 0.01) { timeString = (value * 1000.0).ToString("0.0 ms"); }
                    else if (value < 0.1) { timeString = (value * 1000.0).ToString("0.0 ms"); }
                    else if (value < 1) { timeString = value.ToString("0.00 s"); }
                    else if (value < 10) { timeString = value.ToString("0.0 s"); }
                    else { timeString = value.ToString("0 s"); }
                    break;
                case (int)DXMEnums.ExposureBase.Base_1ms:
                    // For example, 0.05 prints as "50 ms" and 0.25 prints as "0.25 s".
                    if (value < 0.1) { timeString = (value * 1000.0).ToString("0 ms"); }
                    else if (value < 1) { timeString = value.ToString("0.00 s"); }
                    else if (value < 10) { timeString = value.ToString("0.0 s"); }
                    else { timeString = value.ToString("0 s"); }
                    break;
                case (int)DXMEnums.ExposureBase.Base_10ms:
                    if (value < 1) { timeString = value.ToString("0.00 s"); }
                    else if (value < 10) { timeString = value.ToString("0.0 s"); }
                    else { timeString = value.ToString("0 s"); }
                    break;
                case (int)DXMEnums.ExposureBase.Base_100ms:
                    if (value < 10) { timeString = value.ToString("0.0 s"); }
                    else { timeString = value.ToString("0 s"); }
                    break;
                case (int)DXMEnums.ExposureBase.Base_1s:
                    // Only whole seconds, so 3 counts of the 1s base print as "3 s".
                    timeString = value.ToString("0 s");
                    break;
            }
            return timeString;
        }

        /// <summary>
        /// Formatting handler for the track bar's bound counter. It converts the int counter to
        /// seconds using the camera's current base, the same way UpdateExposure does, and replaces
        /// e.Value with the scaled string. Requests for other types pass through unchanged, and
        /// while no exposure property is held the raw value stays.
        /// </summary>
        private void binding_Format(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(System.String))
            {
                if (exposureCtrl == null) { return; }

                double value = 0.0;
                switch (exposureCtrl.Current.exBase)
                {
                    case (byte)DXMEnums.ExposureBase.Base_PixelClock:
                        if (pixelClockCtrl != null)
                        {
                            pixelClock = pixelClockCtrl.Current;
                        }
                        value = 1.0 / pixelClock;
                        // The casts expect the bound value to be a boxed int; any other boxed type
                        // throws InvalidCastException.
                        value *= (int)e.Value;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_1µs:
                        value = (int)e.Value / 1000000.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_10µs:
                        value = (int)e.Value / 100000.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_100µs:
                        value = (int)e.Value / 10000.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_1ms:
                        value = (int)e.Value / 1000.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_10ms:
                        value = (int)e.Value / 100.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_100ms:
                        value = (int)e.Value / 10.0;
                        break;
                    case (byte)DXMEnums.ExposureBase.Base_1s:
                        value = (int)e.Value;
                        break;
                }

                e.Value = ScaleTimeValues(value, exposureCtrl.Current.exBase);
            }
        }

        #endregion

        #region public helper
        /// <summary>
        /// Public so a host can pass the track bar another formatter; the constructor uses it to
        /// install binding_Format.
        /// </summary>
        public void SetTrackBarFormatHandler(ConvertEventHandler formatHandler)
        {
            this.trackBarWithLabel_Counter.SetFormatHandler(formatHandler);
        }
        #endregion

        #region DxM event handler
        /// <summary>
        /// Reacts to the component's state. On initialization it reads the camera properties if
        /// none are held yet. On shutdown it unhooks and drops the exposure and mode properties, so
        /// a later initialization reads them again. The Component setter also calls it with false
        /// to release the previous component.
        /// </summary>
        private void DxmComponentStateChanged(object sender, ComponentStateEventArgs e)
        {
            if (e.initialized)
            {
                // Requiring both properties to be null keeps GetControls from subscribing its
                // handlers a second time.
                if (exposureCtrl == null && expModeCtrl == null && dxmComponent != null)
                {
                    GetControls();
                }
            }
            else
            {
                if (exposureCtrl != null)
                {
                    // Removing a newly built delegate works because delegates compare equal when
                    // their target and method match.
                    exposureCtrl.PropertyChanged -= new KVL_PropertyEventHandler(this.ExposureChangedEvent);
                }
                if (expModeCtrl != null)
                {
                    expModeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(this.ExposureModeChangedEvent);
                }
                // Once these are null, the front-end handlers write nothing, because each one
                // checks for null first.
                exposureCtrl = null;
                expModeCtrl = null;
            }
        }

        /// <summary>
        /// Sends the chosen counter together with the selected base. Nothing is sent while no base
        /// is selected, for example while the combo is still being filled, or while the panel
        /// follows the camera.
        /// </summary>
        private void CounterChanged(object sender, EventArgs e)
        {
            TrackBar tb = sender as TrackBar;
            if (exposureCtrl != null)
            {
                if (comboBox_Base.SelectedIndex == -1 || updateState) return;
                KExposureTime setValue = new KExposureTime();
                // The combo index maps back to a base: index 2 with min base 1 sends base 3.
                // Convert.ToByte throws OverflowException for a sum above 255.
                setValue.exBase = Convert.ToByte(comboBox_Base.SelectedIndex + exposureCtrl.Min.exBase);
                setValue.exCounter = Convert.ToUInt32(tb.Value);
                exposureCtrl.Current = setValue;
            }
        }

        /// <summary>
        /// Sends the chosen base with the current counter, then re-reads the exposure at once, so
        /// the text box shows the time for the new base.
        /// </summary>
        private void BaseChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (exposureCtrl != null)
            {
                // Same guards as CounterChanged: no selection, or a refresh in progress, sends
                // nothing.
                if (cb.SelectedIndex == -1 || updateState) return;
                KExposureTime setValue = new KExposureTime();
                setValue.exBase = Convert.ToByte(cb.SelectedIndex + exposureCtrl.Min.exBase);
                setValue.exCounter = Convert.ToUInt32(this.trackBarWithLabel_Counter.trackBar.Value);
                exposureCtrl.Current = setValue;

                ExposureChangedEvent(this, new KVL_PropertyEventArgs("Exposure"));
            }
        }

        #endregion

        #region winforms front end

        /// <summary>
        /// Writes the mode of the radio button that became checked; CheckedChanged also fires on
        /// the button losing its check, and that event writes nothing.
        /// </summary>
        private void ModeChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (expModeCtrl != null)
            {
                if (rb == this.radioButtonFrp)
                { 
                    if(rb.Checked)
                        expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningParallel);
                }
                if (rb == this.radioButtonFrs)
                {
                    if (rb.Checked)
                        expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningSequential);
                }
                if (rb == this.radioButtonT)
                {
                    if (rb.Checked)
                        expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.ResetRestart);
                }
            }
        }

        /// <summary>
        /// Keeps the track bar's background matching the control, as the constructor does at start.
        /// </summary>
        private void ExposureBaseCounter_BackColorChanged(object sender, EventArgs e)
        {
            trackBarWithLabel_Counter.BackColor = this.BackColor;
        }     
             
        #endregion

        #region windows form generated

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Assigning null through Component unhooks the state event and runs the release
                // path, so library events stop reaching this control once it is disposed.
                Component = null;
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox comboBox_Base;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Its track bar holds the exposure counter, and its text box shows the formatted time.
        /// </summary>
        private de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel trackBarWithLabel_Counter;
        private System.Windows.Forms.RadioButton radioButtonFrp;
        private System.Windows.Forms.RadioButton radioButtonT;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.GroupBox groupBoxMode;
        private System.Windows.Forms.RadioButton radioButtonFrs;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox_Base = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.trackBarWithLabel_Counter = new de.belderio.VideoLibrary.Controls.General.TrackBarWithLabel();
            this.radioButtonFrp = new System.Windows.Forms.RadioButton();
            this.radioButtonT = new System.Windows.Forms.RadioButton();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.groupBoxMode = new System.Windows.Forms.GroupBox();
            this.radioButtonFrs = new System.Windows.Forms.RadioButton();
            this.groupBox.SuspendLayout();
            this.groupBoxMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox_Base
            // 
            this.comboBox_Base.FormattingEnabled = true;
            this.comboBox_Base.Location = new System.Drawing.Point(51, 52);
            this.comboBox_Base.Name = "comboBox_Base";
            this.comboBox_Base.Size = new System.Drawing.Size(121, 21);
            this.comboBox_Base.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Unit";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Value";
            // 
            // trackBarWithLabel_Counter
            // 
            this.trackBarWithLabel_Counter.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.trackBarWithLabel_Counter.Location = new System.Drawing.Point(51, 20);
            this.trackBarWithLabel_Counter.Name = "trackBarWithLabel_Counter";
            this.trackBarWithLabel_Counter.Size = new System.Drawing.Size(206, 26);
            this.trackBarWithLabel_Counter.TabIndex = 0;
            // 
            // radioButtonFrp
            // 
            this.radioButtonFrp.AutoSize = true;
            this.radioButtonFrp.Location = new System.Drawing.Point(10, 20);
            this.radioButtonFrp.Name = "radioButtonFrp";
            this.radioButtonFrp.Size = new System.Drawing.Size(79, 17);
            this.radioButtonFrp.TabIndex = 0;
            this.radioButtonFrp.TabStop = true;
            this.radioButtonFrp.Text = "Free Run P";
            this.radioButtonFrp.UseVisualStyleBackColor = true;
            // 
            // radioButtonT
            // 
            this.radioButtonT.AutoSize = true;
            this.radioButtonT.Location = new System.Drawing.Point(184, 19);
            this.radioButtonT.Name = "radioButtonT";
            this.radioButtonT.Size = new System.Drawing.Size(58, 17);
            this.radioButtonT.TabIndex = 2;
            this.radioButtonT.TabStop = true;
            this.radioButtonT.Text = "Trigger";
            this.radioButtonT.UseVisualStyleBackColor = true;
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.groupBoxMode);
            this.groupBox.Controls.Add(this.comboBox_Base);
            this.groupBox.Controls.Add(this.label2);
            this.groupBox.Controls.Add(this.label1);
            this.groupBox.Controls.Add(this.trackBarWithLabel_Counter);
            this.groupBox.Location = new System.Drawing.Point(3, 3);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(263, 131);
            this.groupBox.TabIndex = 1;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "ExposureTime";
            // 
            // groupBoxMode
            // 
            this.groupBoxMode.Controls.Add(this.radioButtonT);
            this.groupBoxMode.Controls.Add(this.radioButtonFrs);
            this.groupBoxMode.Controls.Add(this.radioButtonFrp);
            this.groupBoxMode.Location = new System.Drawing.Point(6, 82);
            this.groupBoxMode.Name = "groupBoxMode";
            this.groupBoxMode.Size = new System.Drawing.Size(251, 43);
            this.groupBoxMode.TabIndex = 4;
            this.groupBoxMode.TabStop = false;
            this.groupBoxMode.Text = "Mode";
            // 
            // radioButtonFrs
            // 
            this.radioButtonFrs.AutoSize = true;
            this.radioButtonFrs.Location = new System.Drawing.Point(97, 19);
            this.radioButtonFrs.Name = "radioButtonFrs";
            this.radioButtonFrs.Size = new System.Drawing.Size(79, 17);
            this.radioButtonFrs.TabIndex = 1;
            this.radioButtonFrs.TabStop = true;
            this.radioButtonFrs.Text = "Free Run S";
            this.radioButtonFrs.UseVisualStyleBackColor = true;
            // 
            // ExposureBaseCounter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "ExposureBaseCounter";
            this.Size = new System.Drawing.Size(270, 139);
            this.BackColorChanged += new System.EventHandler(this.ExposureBaseCounter_BackColorChanged);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.groupBoxMode.ResumeLayout(false);
            this.groupBoxMode.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        
    }
}
