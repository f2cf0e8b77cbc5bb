/*
 * Shows a camera's linear exposure time on a trackbar, its exposure mode on three radio buttons,
 * and its pixel clock and readout time in read-only text boxes, and writes trackbar and radio
 * changes back to the camera. Assigning Component subscribes to its state event. Once the
 * component is initialized, GetControls fetches the four camera controls, subscribes to their
 * PropertyChanged events and refreshes each display, and a non-initialized state drops all four
 * again. The trackbar counts 100000 steps per second. Camera events are rerun on the UI thread
 * through Invoke.
 */
using System;
using System.Windows.Forms;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Source.DXM.Exposure;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Exposure
{
    public partial class ExposureLinearPlusReadoutTime : UserControl
    {
        #region private variables
        /// <summary>
        /// Source of the camera controls; its ComponentState event decides when they are fetched
        /// and released.
        /// </summary>
        private DXMComponent dxmComponent;

        /// <summary>
        /// These four stay null until GetControls finds them and return to null when the component
        /// reports it is not initialized. Every handler checks for null before using them.
        /// </summary>
        private KVL_Enum expModeCtrl;
        private KVL_UInt32 readoutTimeCtrl;
        private KVL_UInt32 pixelClockCtrl;

        private DXMExposureTimeLinProperty linExpTimeCtrl;

        /// <summary>
        /// Placeholder trackbar range used until UpdateExposure sets the camera's range. The
        /// constructor prints these integers as seconds, so 1023 shows as "1023.00000 s".
        /// </summary>
        private int min = 0;
        private int max = 1023;

        private int startValue = 0;
        private byte oldExposureBase = 0;
        /// <summary>
        /// True only while UpdateExposure moves the trackbar, so that ExposureTimeChanged ignores
        /// those moves.
        /// </summary>
        private bool updateState = false;
        #endregion

        #region event sink methods


        /// <summary>
        /// paramType tells UpdateExposure whether the current, minimum or maximum value changed.
        /// </summary>
        public void ExposureChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if(linExpTimeCtrl != null)
            {
                UpdateExposure(args.paramType);    
            }
        }

        public void ExposureModeChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if(expModeCtrl != null)
            {
                UpdateExposureMode();
            }
        }

        public void PixelClockChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (pixelClockCtrl != null)
            {
                UpdatePixelClock();
            }
        }


        public void ReadoutTimeChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (readoutTimeCtrl != null)
            {
                UpdateReadoutTime();
            }
        }

        #endregion

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ExposureLinearPlusReadoutTime()
        {
            // Must come first: the trackbar and radio buttons that the next lines hook into are
            // created here.
            InitializeComponent();

            //Add a handler for the value changed event
            trackBarWithLabelCounter.trackBar.ValueChanged += new EventHandler(ExposureTimeChanged);

            //Handle the radiobuttons
            radioButtonFreeRunP.CheckedChanged += new EventHandler(ModeChanged);
            radioButtonFreeRunS.CheckedChanged += new EventHandler(ModeChanged);
            radioButtonResetRestart.CheckedChanged += new EventHandler(ModeChanged);

            // Minimum and Maximum are set before Value, so 0 already lies inside the range when
            // Value is assigned.
            trackBarWithLabelCounter.trackBar.Minimum = min;
            trackBarWithLabelCounter.trackBar.Maximum = max;
            trackBarWithLabelCounter.trackBar.Value   = startValue;

            labelMinExpTime.Text = min.ToString("0.00000 s");
            labelMaxExpTime.Text = max.ToString("0.00000 s");

            this.SetTrackBarFormatHandler(new ConvertEventHandler(binding_Format));
        }

        #endregion


        #region properties

        /// <summary>
        /// The DXMComponent assigned to this control
        /// </summary>
        [System.ComponentModel.ToolboxItem(true)]
        public DXMComponent Component
        {
            get 
            { 
                return dxmComponent; 
            }

            set
            {
                // The previous component and its camera controls are let go first, so setting
                // the same component twice does not deliver each state change twice.
                if(dxmComponent != null)
                {
                    dxmComponent.ComponentState -= new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
                    // Calling the handler with false unsubscribes and nulls all four camera
                    // controls. DxmComponentStateChanged needs all four null before it will fetch
                    // them again for the new component.
                    DxmComponentStateChanged(dxmComponent, new de.belderio.VideoLibrary.Controls.ComponentStateEventArgs(false));
                }
                dxmComponent = value;

                if(dxmComponent != null)
                {
                    dxmComponent.ComponentState += new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);

                    // A component that is not yet initialized gets its controls later, when
                    // ComponentState reports initialized.
                    if(dxmComponent.Initialized)
                        GetControls();
                }
            }
        }

        #endregion


        #region private functions

        /// <summary>
        /// Receive pointers to all controls provided by the component
        /// </summary>
        private void GetControls()
        {
            // Each control is optional and is fetched, subscribed and shown on its own; the
            // immediate Update call shows the present value without waiting for a change event.
            // Pixel clock is fetched before readout time because UpdateReadoutTime needs both to
            // show anything.
            DXMBaseControl bc = dxmComponent.BaseCameraControl;

            if(bc != null)
            {
                linExpTimeCtrl = bc.DxmLinearExposureTime;

                if (linExpTimeCtrl != null)
                {
                    linExpTimeCtrl.PropertyChanged += new KVL_PropertyEventHandler(ExposureChangedEvent);
                    // An empty paramType takes the full refresh path.
                    UpdateExposure("");
                }

                expModeCtrl = bc.ExposureMode;

                if (expModeCtrl != null)
                {
                    expModeCtrl.PropertyChanged += new KVL_PropertyEventHandler(ExposureModeChangedEvent);
                    UpdateExposureMode();
                }
                else
                {
                    radioButtonFreeRunP.Enabled = false;
                    radioButtonFreeRunS.Enabled = false;
                    radioButtonResetRestart.Enabled = false;
                }

                pixelClockCtrl = bc.PixelClock;

                if (pixelClockCtrl != null)
                {
                    pixelClockCtrl.PropertyChanged += new KVL_PropertyEventHandler(PixelClockChangedEvent);
                    UpdatePixelClock();
                }

                readoutTimeCtrl = bc.ReadoutTime;

                if (readoutTimeCtrl != null)
                {
                    readoutTimeCtrl.PropertyChanged += new KVL_PropertyEventHandler(ReadoutTimeChangedEvent);
                    UpdateReadoutTime();
                }
            }
        }

        /// <summary>
        /// Only "CurrentValue", "MinValue", "MaxValue" and the empty string do anything; other
        /// names are ignored. Seconds map to trackbar steps by × 100000, and a Max above 1 s is
        /// capped at 100000 steps, e.g. Max 0.25 s gives 25000.
        /// </summary>
        private void UpdateExposure(string paramType)
        {
            #region Invoke on demand

            if (this.trackBarWithLabelCounter.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the same call with the same paramType.
                Invoke(new UpdateExposureDelegate(UpdateExposure), new object[] { paramType });
                return;
            }

            #endregion

            if (paramType == "CurrentValue" || paramType == "")
            {
                int maxValue = 0;

                // Set Trackbar Minimal values.

                this.trackBarWithLabelCounter.trackBar.Minimum = 1;

                // Set Trackbar Maximal values.
                if (linExpTimeCtrl.Max > 1)
                    maxValue = 100000;
                else
                    maxValue = Convert.ToInt32(linExpTimeCtrl.Max * 100000);

                this.trackBarWithLabelCounter.trackBar.Maximum = maxValue;

                // Set labels
                this.labelMinExpTime.Text = linExpTimeCtrl.Min.ToString("0.00000 s");
                // The full refresh labels the camera's real Min and Max even though the trackbar
                // starts at step 1 and stops at 1 s.
                this.labelMaxExpTime.Text = linExpTimeCtrl.Max.ToString("0.00000 s");

                // Set Trackbar current values. updateState stops ExposureTimeChanged from writing
                // the capped or rounded trackbar value back to the camera.
                updateState = true;
                try
                {
                    int curVal = 0;

                    // Current is capped to the trackbar maximum, so 2.5 s shows as 100000 steps
                    // and "1.00000 s". A value below Minimum 1, such as 0, makes the Value setter
                    // throw, and the catch leaves the trackbar and text where they were.
                    if (Convert.ToInt32(linExpTimeCtrl.Current * 100000) > maxValue)
                        curVal = maxValue;
                    else
                        curVal = Convert.ToInt32(linExpTimeCtrl.Current * 100000);

                    this.trackBarWithLabelCounter.trackBar.Value = curVal;
                    this.trackBarWithLabelCounter.textBox.Text = (Convert.ToDouble(curVal) / 100000).ToString("0.00000 s");
                }
                catch (Exception) { }
                // Cleared after the try, so later user moves are written to the camera again.
                updateState = false;
            }
            else if (paramType == "MinValue")
            {
                // Min is scaled the same way, e.g. 0.00002 s becomes 2 steps.
                this.trackBarWithLabelCounter.trackBar.Minimum = Convert.ToInt32(linExpTimeCtrl.Min * 100000);
                this.labelMinExpTime.Text = linExpTimeCtrl.Min.ToString("0.00000 s");
            }
            else if (paramType == "MaxValue")
            {
                int maxValue = 0;

                if (linExpTimeCtrl.Max > 1)
                    maxValue = 100000;
                else
                    maxValue = Convert.ToInt32(linExpTimeCtrl.Max * 100000);

                this.trackBarWithLabelCounter.trackBar.Maximum = maxValue;

                // Value is pulled down to the new maximum, and the label shows that capped
                // maximum, so Max 3 s reads "1.00000 s" here but "3.00000 s" after a full refresh.
                if (this.trackBarWithLabelCounter.trackBar.Value > maxValue)
                    this.trackBarWithLabelCounter.trackBar.Value = maxValue;

                this.labelMaxExpTime.Text = ((double)maxValue / 100000).ToString("0.00000 s");

            }
        }

        private void UpdateExposureMode()
        {
            // Camera events can arrive on a worker thread; the update is rerun on the UI thread.
            if (this.radioButtonFreeRunP.InvokeRequired)
            {
                Invoke(new UpdateDelegate(UpdateExposureMode));
                return;
            }

            // All three buttons follow the camera control's Enabled flag.
            radioButtonFreeRunP.Enabled = expModeCtrl.Enabled;
            radioButtonFreeRunS.Enabled = expModeCtrl.Enabled;
            radioButtonResetRestart.Enabled = expModeCtrl.Enabled;

            // Mode Zero clears all three buttons and an unlisted value changes none. Checking a
            // button also runs ModeChanged, which writes the same mode back to
            // expModeCtrl.Current.
            switch (expModeCtrl.Current)
            {
                case (Byte)DXMEnums.ExpMode.Zero:
                    radioButtonFreeRunP.Checked = false;
                    radioButtonFreeRunS.Checked = false;
                    radioButtonResetRestart.Checked = false;
                    break;

                case (Byte)DXMEnums.ExpMode.FreeRunningParallel:
                    radioButtonFreeRunP.Checked = true;
                    break;

                case (Byte)DXMEnums.ExpMode.FreeRunningSequential:
                    radioButtonFreeRunS.Checked = true;
                    break;

                case (Byte)DXMEnums.ExpMode.ResetRestart:
                    radioButtonResetRestart.Checked = true;
                    break;
            }
        }

        private void UpdateReadoutTime()
        {
            // Camera events can arrive on a worker thread; the update is rerun on the UI thread.
            if (this.textBoxReadoutTime.InvokeRequired)
            {
                Invoke(new UpdateDelegate(UpdateReadoutTime));
                return;
            }

            // Needs both controls; if either is missing the box keeps its old text.
            if ((readoutTimeCtrl != null) && (pixelClockCtrl != null))
            {
                UInt32 pixelClock = pixelClockCtrl.Current;
                UInt32 readoutTime = readoutTimeCtrl.Current;

                // readoutTime divided by the pixel clock, times 1000, e.g. 500000 over 20000000
                // gives 25. A pixel clock of 0 gives infinity or NaN from the double division
                // instead of an exception.
                double timeInMs = Convert.ToDouble(readoutTime) / Convert.ToDouble(pixelClock)*1000;
                textBoxReadoutTime.Text = timeInMs.ToString();
            }
        }

        private void UpdatePixelClock()
        {
            // Camera events can arrive on a worker thread; the update is rerun on the UI thread.
            if (this.textBoxPixelClock.InvokeRequired)
            {
                Invoke(new UpdateDelegate(UpdatePixelClock));
                return;
            }

            if (pixelClockCtrl != null)
            {
                UInt32 pixelClock = pixelClockCtrl.Current;

                // Divided by one million for the MHz label, e.g. 20000000 shows as 20.
                textBoxPixelClock.Text =  (Convert.ToDouble(pixelClock) / 1000000).ToString();
            }
        }

        #endregion


        #region private event handlers

        /// <summary>
        /// An initialized event fetches controls only when all four are null, so repeated
        /// initialized events do not subscribe twice. Any other event unsubscribes each held
        /// control and nulls all four. Removing a freshly created delegate works because delegates
        /// compare equal by target and method.
        /// </summary>
        private void DxmComponentStateChanged(object sender, de.belderio.VideoLibrary.Controls.ComponentStateEventArgs e)
        {
            if(e.initialized)
            {
                if (linExpTimeCtrl == null && expModeCtrl == null &&
                    readoutTimeCtrl == null && pixelClockCtrl == null &&
                    dxmComponent != null)
                {
                    GetControls();
                }
            }
            else
            {
                if (linExpTimeCtrl != null)
                    linExpTimeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ExposureChangedEvent);

                if (expModeCtrl != null)
                {
                    expModeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ExposureModeChangedEvent);
                }

                if (pixelClockCtrl != null)
                {
                    pixelClockCtrl.PropertyChanged -= new KVL_PropertyEventHandler(PixelClockChangedEvent);
                }
                if (readoutTimeCtrl != null)
                {
                    readoutTimeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ReadoutTimeChangedEvent);
                }


                linExpTimeCtrl = null;
                expModeCtrl = null;
                pixelClockCtrl = null;
                readoutTimeCtrl = null;
            }
        }

        /// <summary>
        /// Switching buttons raises CheckedChanged for both the button being cleared and the one
        /// being set. Only the checked sender writes, so one switch gives one write.
        /// </summary>
        private void ModeChanged(object sender, EventArgs e)
        {
            RadioButton sel = sender as RadioButton;

            if(expModeCtrl != null)
            {
                if(sel == radioButtonFreeRunP && sel.Checked == true)
                {
                    this.expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningParallel);
                }

                if(sel == radioButtonFreeRunS && sel.Checked == true)
                {
                    this.expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.FreeRunningSequential);
                }    

                if(sel == radioButtonResetRestart && sel.Checked == true)
                {
                    this.expModeCtrl.Current = Convert.ToByte(DXMEnums.ExpMode.ResetRestart);
                }            
            }
        }



        /// <summary>
        /// One trackbar step is 10 µs, so value 2500 writes 0.025 s. Moves made by UpdateExposure
        /// are skipped through updateState.
        /// </summary>
        private void ExposureTimeChanged(object sender, EventArgs e)
        {
            TrackBar sel = sender as TrackBar;
       
            if(linExpTimeCtrl != null && !updateState)
            {
                this.linExpTimeCtrl.Current = Convert.ToDouble(sel.Value) / 100000;
            }   
        }

        /// <summary>
        /// Keeps the trackbar's background matched to this control's.
        /// </summary>
        private void ExposureLinearPlusReadoutTime_BackColorChanged(object sender, EventArgs e)
        {
            this.trackBarWithLabelCounter.BackColor = this.BackColor;
        }


        #endregion

        #region delegates
        /// <summary>
        /// Signatures for rerunning the update methods through Invoke.
        /// </summary>
        private delegate void UpdateExposureDelegate(string paramType);
        private delegate void UpdateDelegate();
        #endregion

           
        #region code for custom trackbar -> is used for the value view
        /// <summary>
        /// Add an handler to the trackbar
        /// </summary>
        /// <param name="formatHandler"></param>
        public void SetTrackBarFormatHandler(ConvertEventHandler formatHandler)
        {
            // The constructor registers binding_Format through this method.
            this.trackBarWithLabelCounter.SetFormatHandler(formatHandler);
        }

        /// <summary>
        /// ConverterEventHanlder
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void binding_Format(Object sender, ConvertEventArgs e)
        {
            // Only conversions to string are changed: the raw step count becomes seconds, e.g.
            // 12345 shows as "0.12345 s". Before the exposure control is fetched, the value is
            // left unformatted.
            if (e.DesiredType == typeof(System.String))
            {
                if(this.linExpTimeCtrl == null)
                    return;

                e.Value = (Convert.ToDouble(e.Value) / 100000).ToString("0.00000 s");
            }

        }
        #endregion

    }
}
