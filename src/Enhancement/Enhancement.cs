/*
 * Shows three sliders that mirror and set a camera's contrast, brightness and sharpness. Assigning
 * Component subscribes to its ComponentState, and once the component is initialized, GetControls
 * fetches the three KVL properties from BaseCameraControl. For each one it sets the slider's range
 * from the property's Min and Max and subscribes to PropertyChanged. Moving a slider writes its
 * value to the property's Current, while a PropertyChanged from the camera runs an Update method
 * that copies Current back to the slider on the UI thread. On deinitialization the subscriptions
 * are dropped and the shortcuts cleared, and the next initialization fetches them again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Enhancement
{
    public partial class Enhancement : UserControl
    {
        /// <summary>
        /// Parameterless callback that lets the Update methods re-run themselves on the UI thread
        /// through Invoke.
        /// </summary>
        private delegate void UpdateEnhancementDelegate();

        /// <summary>
        /// Defaults that last until GetControls replaces them with the camera's Max values.
        /// </summary>
        private ushort maxContrast = 1023;
        private ushort maxBrightness = 1023;
        private ushort maxSharpness = 1023;

        public Enhancement()
        {
            InitializeComponent();

            // Ranges in force before a camera is attached; GetControls overwrites them with the
            // camera's limits when the matching property exists.
            trackBarWithLabel_Contrast.trackBar.Minimum = 33;
            trackBarWithLabel_Contrast.trackBar.Maximum = 255;
            // When a string is requested, the handlers turn the raw slider value into display
            // text; see Contrast_binding_Format for the contrast scaling.
            SetContrastTrackBarFormatHandler(new System.Windows.Forms.ConvertEventHandler(Contrast_binding_Format));

            trackBarWithLabel_Brightness.trackBar.Minimum = 0;
            trackBarWithLabel_Brightness.trackBar.Maximum = 4095;
            SetBrightnessTrackBarFormatHandler(new System.Windows.Forms.ConvertEventHandler(Brightness_binding_Format));

            trackBarWithLabel_Edges.trackBar.Minimum = 0;
            trackBarWithLabel_Edges.trackBar.Maximum = 255;
            SetEdgesTrackBarFormatHandler(new System.Windows.Forms.ConvertEventHandler(Edges_binding_Format));

            trackBarWithLabel_Brightness.BackColor = this.BackColor;
            trackBarWithLabel_Contrast.BackColor = this.BackColor;
            trackBarWithLabel_Edges.BackColor = this.BackColor;

            // Slider-to-camera handlers. They write only while the matching shortcut is set, so
            // moving a slider before GetControls has no effect on the camera.
            trackBarWithLabel_Edges.trackBar.ValueChanged += new EventHandler(SharpnessChanged);
            trackBarWithLabel_Brightness.trackBar.ValueChanged += new EventHandler(BrightnessChanged);
            trackBarWithLabel_Contrast.trackBar.ValueChanged += new EventHandler(ContrastChanged);

        }

        private DXMComponent Idxm_component;

        [ToolboxItem(true)]
        public DXMComponent Component
        {
            get
            {
                return Idxm_component;
            }
            set
            {
                Idxm_component = value;
                if (Idxm_component != null)
                {
                    // If the component is already initialized, GetControls runs at once; otherwise
                    // it runs from DxmComponentStateChanged when the component reports
                    // initialization.
                    Idxm_component.ComponentState += new ComponentStateEventHandler(DxmComponentStateChanged);
                    // set the short-cut to the enhancement control if dxm component is inited
                    if (Idxm_component.Initialized)
                    {
                        GetControls();
                    }
                }
            }
        }
        private bool IenableEdges = true;

        [ToolboxItem(true)]
        public bool EnableEdges
        {

            get
            {
                return IenableEdges;
            }

            // Shows or hides the edges row and resizes the control to 104 or 74 pixels high so the
            // gap closes. GetControls sets this from IsColorCamera, which can override a value set
            // in the designer.
            set
            {               
                IenableEdges = value;
                if (IenableEdges)
                {
                    this.Size = new System.Drawing.Size(270, 104); 
                }
                else
                {
                    this.Size = new System.Drawing.Size(270, 74); 
                }
                trackBarWithLabel_Edges.Visible = IenableEdges;
                label_Edges.Visible = IenableEdges;

            }
        }


        /// <summary>
        /// Shortcuts to the camera properties. They are null while the component is uninitialized
        /// or lacks the property, and the slider and event handlers check them before use.
        /// </summary>
        KVL_Byte IcontrastCtrl;
        KVL_UInt16 IbrightnessCtrl;
        KVL_Byte IsharpnessCtrl;

        private ushort minContrast;
        private int startContrast;
        private ushort minBrightness;
        private int startBrightness;
        private ushort minSharpness;
        private int startSharpness;

        /// <summary>
        /// For each property found, subscribes to its changes, copies Min, Max and Current, resets
        /// the slider range with the slider handler detached, then calls the Update method so the
        /// slider shows Current. A missing property disables its slider instead. Shortcuts are
        /// reassigned only when BaseCameraControl is non-null; otherwise they keep the values they
        /// already had.
        /// </summary>
        private void GetControls()
        {
            DXMBaseControl baseControl = Idxm_component.BaseCameraControl;

            // get short-cut to Contrast
            if (baseControl != null) IcontrastCtrl = baseControl.Contrast;

            // get short-cut to Brightness
            if (baseControl != null) IbrightnessCtrl = baseControl.Brightness;

            // get short-cut to Sharpness
            if (baseControl != null) IsharpnessCtrl = baseControl.Sharpness;

            if (IcontrastCtrl != null)
            {
                IcontrastCtrl.PropertyChanged += new KVL_PropertyEventHandler(ContrastChangedEvent);
                
                minContrast = IcontrastCtrl.Min;
                maxContrast = IcontrastCtrl.Max;
                startContrast = IcontrastCtrl.Current;
                // Setting Minimum before Maximum can briefly give Minimum greater than Maximum,
                // for example when the camera minimum is above 255. TrackBar then raises Maximum
                // to match. The handler is off meanwhile, so a value clamped into the new range
                // is not written to the camera.
                trackBarWithLabel_Contrast.trackBar.ValueChanged -= new EventHandler(ContrastChanged);
                trackBarWithLabel_Contrast.trackBar.Minimum = Convert.ToInt32(minContrast);
                trackBarWithLabel_Contrast.trackBar.Maximum = Convert.ToInt32(maxContrast);
                trackBarWithLabel_Contrast.trackBar.ValueChanged += new EventHandler(ContrastChanged);

                // Runs after the range is set, so Current is assigned against the camera's own
                // range rather than the constructor defaults.
                UpdateContrast();

            }
            else
            {
                trackBarWithLabel_Contrast.trackBar.Enabled = false;
            }
            if (IbrightnessCtrl != null)
            {
                IbrightnessCtrl.PropertyChanged += new KVL_PropertyEventHandler(BrightnessChangedEvent);

                minBrightness = IbrightnessCtrl.Min;
                maxBrightness = IbrightnessCtrl.Max;
                startBrightness = IbrightnessCtrl.Current;
                trackBarWithLabel_Brightness.trackBar.ValueChanged -= new EventHandler(BrightnessChanged);
                trackBarWithLabel_Brightness.trackBar.Minimum = Convert.ToInt32(minBrightness);
                trackBarWithLabel_Brightness.trackBar.Maximum = Convert.ToInt32(maxBrightness);
                trackBarWithLabel_Brightness.trackBar.ValueChanged += new EventHandler(BrightnessChanged);

                UpdateBrightness();
            }
            else
            {
                trackBarWithLabel_Brightness.trackBar.Enabled = false;
            }

            if ((IsharpnessCtrl != null))
            {
                // Edges are shown only for a colour camera, and only when the camera has a
                // sharpness property at all; otherwise EnableEdges keeps its previous value.
                if (baseControl != null) EnableEdges = baseControl.IsColorCamera;
                
                IsharpnessCtrl.PropertyChanged += new KVL_PropertyEventHandler(SharpnessChangedEvent);

                minSharpness = IsharpnessCtrl.Min;
                maxSharpness = IsharpnessCtrl.Max;
                startSharpness = IsharpnessCtrl.Current;
                trackBarWithLabel_Edges.trackBar.ValueChanged -= new EventHandler(SharpnessChanged);
                trackBarWithLabel_Edges.trackBar.Minimum = Convert.ToInt32(minSharpness);
                trackBarWithLabel_Edges.trackBar.Maximum = Convert.ToInt32(maxSharpness);
                trackBarWithLabel_Edges.trackBar.ValueChanged += new EventHandler(SharpnessChanged);

                UpdateSharpness();
            }
            else
            {
                trackBarWithLabel_Edges.trackBar.Enabled = false;
            }


        }

        /// <summary>
        /// Initialization calls GetControls only when all three shortcuts are null, so a repeated
        /// initialized report does not subscribe the handlers a second time.
        /// </summary>
        private void DxmComponentStateChanged(object sender, ComponentStateEventArgs e)
        {
            if (e.initialized) //if component is being initialized (not deinitialized)
            {
                if ((IcontrastCtrl == null) && (IbrightnessCtrl == null) && (IsharpnessCtrl == null))
                {
                    if (Idxm_component != null) //if component not empty
                    {
                        GetControls(); //start up
                    }
                }
            }
            else
            {
                // A new delegate over the same method and instance compares equal, so -= removes
                // the handler that GetControls added.
                if (IcontrastCtrl != null)
                    IcontrastCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ContrastChangedEvent);
                if (IbrightnessCtrl != null)
                    IbrightnessCtrl.PropertyChanged -= new KVL_PropertyEventHandler(BrightnessChangedEvent);
                if (IsharpnessCtrl != null)
                    IsharpnessCtrl.PropertyChanged -= new KVL_PropertyEventHandler(SharpnessChangedEvent);

                //clean up short-cuts
                IcontrastCtrl = null;
                IbrightnessCtrl = null;
                IsharpnessCtrl = null;
            }
        }

        /// <summary>
        /// Writes the slider position to the camera. If the camera reports the write back through
        /// PropertyChanged, UpdateBrightness assigns the same Value. A TrackBar raises no
        /// ValueChanged for an unchanged value, so the round trip ends there.
        /// </summary>
        private void BrightnessChanged(object sender, System.EventArgs e)
        {
            TrackBar slider = sender as TrackBar;

            if (IbrightnessCtrl != null)
                IbrightnessCtrl.Current = Convert.ToUInt16(slider.Value);

        }

        /// <summary>
        /// Camera-to-slider path. The check matters because the Update methods dereference the
        /// shortcut without testing it for null.
        /// </summary>
        public void BrightnessChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (IbrightnessCtrl != null)
            {
                UpdateBrightness();
            }
        }

        public void ContrastChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (IcontrastCtrl != null)
            {
                UpdateContrast();
            }
        }

        public void SharpnessChangedEvent(object sender, KVL_PropertyEventArgs args)
        {
            if (IsharpnessCtrl != null)
            {
                UpdateSharpness();
            }
        }


        /// <summary>
        /// Contrast and sharpness properties take bytes, so the slider value is converted with
        /// Convert.ToByte.
        /// </summary>
        private void ContrastChanged(object sender, System.EventArgs e)
        {
            TrackBar slider = sender as TrackBar;

            if (IcontrastCtrl != null)
                IcontrastCtrl.Current = Convert.ToByte(slider.Value);

        }

        private void SharpnessChanged(object sender, System.EventArgs e)
        {
            TrackBar slider = sender as TrackBar;

            if (IsharpnessCtrl != null)
                IsharpnessCtrl.Current = Convert.ToByte(slider.Value);

        }

        /// <summary>
        /// When called off the UI thread, the method re-enters itself through Invoke, which blocks
        /// until the UI thread has run it. The slider value is copied only while the property is
        /// enabled, and the slider's Enabled state always follows the property's.
        /// </summary>
        private void UpdateContrast()
        {
            if (trackBarWithLabel_Contrast.InvokeRequired)
                Invoke(new UpdateEnhancementDelegate(UpdateContrast));
            else
            {
                if (IcontrastCtrl.Enabled)
                {
                    trackBarWithLabel_Contrast.trackBar.Value = (int)IcontrastCtrl.Current;
                }
                trackBarWithLabel_Contrast.Enabled = IcontrastCtrl.Enabled;
            }
        }

        /// <summary>
        /// Same pattern as UpdateContrast, for the brightness slider. The thread check reads the
        /// contrast control, which belongs to the same UI thread.
        /// </summary>
        private void UpdateBrightness()
        {
            if (trackBarWithLabel_Contrast.InvokeRequired)
                Invoke(new UpdateEnhancementDelegate(UpdateBrightness));
            else
            {
                if (IbrightnessCtrl.Enabled)
                {
                    trackBarWithLabel_Brightness.trackBar.Value = (int)IbrightnessCtrl.Current;
                }
                trackBarWithLabel_Brightness.Enabled = IbrightnessCtrl.Enabled;
            }
        }

        private void UpdateSharpness()
        {
            if (trackBarWithLabel_Contrast.InvokeRequired)
                Invoke(new UpdateEnhancementDelegate(UpdateSharpness));
            else
            {
                if (IsharpnessCtrl.Enabled)
                {
                    trackBarWithLabel_Edges.trackBar.Value = (int)IsharpnessCtrl.Current;
                }
                trackBarWithLabel_Edges.Enabled = IsharpnessCtrl.Enabled;
            }
        }

        /// <summary>
        /// Shows contrast as the slider value divided by 32 with two decimals: 33 gives 1.03 and
        /// 255 gives 7.97.
        /// </summary>
        private void Contrast_binding_Format(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(String))
            {
                e.Value = ((int)e.Value / 32d).ToString("0.00");
            }
        }

        /// <summary>
        /// Brightness and edges are shown as plain integers.
        /// </summary>
        private void Brightness_binding_Format(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(String))
            {
                e.Value = ((int)e.Value).ToString();
            }
        }

        private void Edges_binding_Format(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(String))
            {
                e.Value = ((int)e.Value).ToString();
            }
        }

        /// <summary>
        /// Public so a host can replace the default display formatting that the constructor
        /// installs.
        /// </summary>
        public void SetContrastTrackBarFormatHandler(ConvertEventHandler formatHandler)
        {
            trackBarWithLabel_Contrast.SetFormatHandler(formatHandler);
        }

        public void SetBrightnessTrackBarFormatHandler(ConvertEventHandler formatHandler)
        {
            trackBarWithLabel_Brightness.SetFormatHandler(formatHandler);
        }

        public void SetEdgesTrackBarFormatHandler(ConvertEventHandler formatHandler)
        {
            trackBarWithLabel_Edges.SetFormatHandler(formatHandler);
        }


        /// <summary>
        /// Keeps the slider backgrounds matching the control when its BackColor changes, as the
        /// constructor does once at start.
        /// </summary>
        private void Enhancement_BackColorChanged(object sender, EventArgs e)
        {
            trackBarWithLabel_Brightness.BackColor = this.BackColor;
            trackBarWithLabel_Contrast.BackColor = this.BackColor;
            trackBarWithLabel_Edges.BackColor = this.BackColor;
        }



    }
}
