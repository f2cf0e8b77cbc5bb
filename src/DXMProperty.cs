/*
 * Exposes single settings and readings of a DXM camera, reached through
 * DXMBaseControl.dxm2Control, as typed key-value properties whose base classes hold the cached
 * value. Each normal constructor copies the device's current value into the cache, marks the
 * property NotImplemented or disabled when that read throws, and, given a non-null control, adds
 * the property to the control's propList whether or not a device is present. Setters of the
 * writable properties send the value to the device before caching it, while the BITStatus,
 * TemperatureStatus, ImageSize and TimeBetweenFrames setters only cache. ColorCoding is the one
 * setter that reaches other properties: it unlinks and relinks the control's dynLinkControl around
 * its device write, then switches the Enabled state of dependent properties and reloads the frame
 * time and readout area from the device.
 */
using System;
using System.Linq;
using DirectShowLib;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Source.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    #region "ExtSerialPortBaudrateProperty"
    #region "Documentation"
    /// <summary>Specifies the baud rate of the camera's external serial port</summary>
    #endregion
    [Serializable]
    public class ExtSerialPortBaudrateProperty : KVL_Enum
    {
        /// <summary>
        /// Both fields are marked NonSerialized, so a deserialized instance has a null control and
        /// device, just like one built by the value-only constructor; its setter then only updates
        /// the cached value.
        /// </summary>
        [NonSerialized]
        DXMBaseControl baseCtrl;
        [NonSerialized]
        IDXMDevice2 device;

        #region "Subclass Constructors"
        /// <summary>
        /// Builds an instance from a stored value alone, with no control or device, so later writes
        /// on it never reach a camera and it is not added to any propList.
        /// </summary>
        public ExtSerialPortBaudrateProperty(byte currentVal)
            : base("ExtSerialPortBaudrate", currentVal, true)
        {
        }
        #endregion
        #region Normal constructor

        /// <summary>
        /// range and defaultVal go to the KVL_Enum base; the device read below sets Current when it
        /// succeeds, otherwise the cache keeps what the base constructor set up.
        /// </summary>
        public ExtSerialPortBaudrateProperty(Type range, byte defaultVal, DXMBaseControl baseCtrl)
            : base("ExtSerialPortBaudrate", range, defaultVal)
        {
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        base.Current = device.ExtSerialPortBaudrate;
                    }
                    catch (NotImplementedException e)
                    {
                        // A missing feature blocks every later write through the setter, while a
                        // read error of any other kind only clears Enabled; the setter does not
                        // check Enabled, so writes to the device are still attempted.
                        base.NotImplemented = true;
                        Logger.Write("ExtSerialPortBaudrateProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception e)
                    {
                        base.Enabled = false;
                        Logger.Write("ExtSerialPortBaudrateProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                // Registration also happens when no device is attached or the read failed, so
                // propList receives every property built with a non-null control.
                baseCtrl.propList.Add(this);
            }
        }

        #endregion
        #region ExtSerialPortBaudrate Property

        /// <summary>Gets or sets the ExtSerialPortBaudrate.</summary>
        /// <value>The ExtSerialPortBaudrate.</value>
        public override byte Current
        {
            set
            {
                // The flag can be set by the constructor's read as well as by a failed write, and
                // nothing in this class clears it again.
                if (base.NotImplemented)
                {
                    return;
                }
                // When base.Equals(value) holds, the device is not written at all, so repeating an
                // assignment costs no device call.
                if (!base.Equals(value))
                {
                    if (device != null)
                    {
                        try
                        {
                            device.ExtSerialPortBaudrate = value;
                        }
                       catch (Exception ex)
                        {
                            // A NotImplementedException from the write makes all later writes
                            // return early. Any other error is logged and rethrown.
                            if (ex is NotImplementedException)
                            {
                                Logger.Write("ExtSerialPortBaudrateProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                base.NotImplemented = true;
                                return;
                            }
                            if (ex is ArgumentException)
                            {
                                // The rejected value goes to the log as a hard error before the
                                // wrapped exception is thrown.
                                Logger.Write("ExtSerialPortBaudrateProperty", this.Name + " Value out of range: " + value.ToString(), Logger.TYPE_ERROR);
                                // Range errors from the device are logged as hard errors and
                                // rethrown to the caller with the property name and value.
                                throw new ArgumentException(this.Name + " Value out of range: " + value.ToString(), ex);
                            }
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("ExtSerialPortBaudrateProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                    }
                    // Stored after the device attempt, so a rejected or failed write leaves the
                    // cached value alone.
                    base.Current = value;
                }
            }
        }
        #endregion
    }
    #endregion
    #region "ExtSerialDataProperty"
    #region "Documentation"
    /// <summary>Specifies the data exchanged over the camera's external serial port</summary>
    #endregion
    [Serializable]
    public class ExtSerialDataProperty : KVL_String
    {
        /// <summary>
        /// Same role as in the baud rate property: not serialized, so these are null after
        /// deserialization and writes are then only cached.
        /// </summary>
        [NonSerialized]
        DXMBaseControl baseCtrl;
        [NonSerialized]
        IDXMDevice2 device;

        #region "Subclass Constructors"
        /// <summary>
        /// Stores a string without a control or device, so writes on this instance are only cached.
        /// </summary>
        public ExtSerialDataProperty(string currentVal)
            : base("ExtSerialData", currentVal)
        {
        }
        #endregion
        #region Normal constructor

        /// <summary>
        /// There is no range argument here; defaultVal is the starting string until the device read
        /// replaces it.
        /// </summary>
        public ExtSerialDataProperty(string defaultVal, DXMBaseControl baseCtrl)
            : base("ExtSerialData", defaultVal)
        {
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        base.Current = device.ExtSerialData;
                    }
                    catch (NotImplementedException e)
                    {
                        base.NotImplemented = true;
                        Logger.Write("ExtSerialDataProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception e)
                    {
                        // A read error that is not NotImplementedException leaves the property
                        // writable but marked disabled.
                        base.Enabled = false;
                        Logger.Write("ExtSerialDataProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                // Added to the control's list even when the device read failed.
                baseCtrl.propList.Add(this);
            }
        }

        #endregion
        #region ExtSerialData Property

        /// <summary>Gets or sets the ExtSerialData.</summary>
        /// <value>The ExtSerialData.</value>
        public override string Current
        {
            set
            {
                if (base.NotImplemented)
                {
                    return;
                }
                // The string is passed to the device unchanged; the setter neither trims nor
                // checks its length, so any limit shows up only as an exception from the device
                // write, mapped below.
                if (!base.Equals(value))
                {
                    if (device != null)
                    {
                        try
                        {
                            device.ExtSerialData = value;
                        }
                        catch (Exception ex)
                        {
                            // The missing feature is remembered and the value is not cached, so
                            // the property keeps its old string.
                            if (ex is NotImplementedException)
                            {
                                Logger.Write("ExtSerialDataProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                base.NotImplemented = true;
                                return;
                            }
                            if (ex is ArgumentException)
                            {
                                Logger.Write("ExtSerialDataProperty", this.Name + " Value out of range: " + value.ToString(), Logger.TYPE_ERROR);
                                // The device's ArgumentException becomes a new one naming the
                                // property and the sent string, with the device error kept as
                                // InnerException.
                                throw new ArgumentException(this.Name + " Value out of range: " + value.ToString(), ex);
                            }
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("ExtSerialDataProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                    }
                    // The cached string is updated after it is sent to the device, so data that
                    // was not sent is not kept.
                    base.Current = value;
                }
            }
        }
        #endregion
    }
    #endregion
    #region "PatternGeneratorProperty"
    #region "Documentation"
    /// <summary>Specifies the test pattern generated by the camera</summary>
    #endregion
    [Serializable]
    public class PatternGeneratorProperty : KVL_Enum
    {
        /// <summary>
        /// Not serialized; null after deserialization, in which case the setter only caches.
        /// </summary>
        [NonSerialized]
        DXMBaseControl baseCtrl;
        [NonSerialized]
        IDXMDevice2 device;

        #region "Subclass Constructors"
        /// <summary>
        /// Value-only instance without a device; its pattern changes never reach a camera.
        /// </summary>
        public PatternGeneratorProperty(byte currentVal)
            : base("PatternGenerator", currentVal, true)
        {
        }
        #endregion
        #region Normal constructor

        /// <summary>
        /// The pattern read from the device replaces defaultVal when the read succeeds.
        /// </summary>
        public PatternGeneratorProperty(Type range, byte defaultVal, DXMBaseControl baseCtrl)
            : base("PatternGenerator", range, defaultVal)
        {
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        base.Current = device.PatternGenerator;
                    }
                    catch (NotImplementedException e)
                    {
                        base.NotImplemented = true;
                        Logger.Write("PatternGeneratorProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception e)
                    {
                        // Any read error other than NotImplementedException only clears Enabled.
                        base.Enabled = false;
                        Logger.Write("PatternGeneratorProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                // Registered on the control regardless of the read outcome.
                baseCtrl.propList.Add(this);
            }
        }

        #endregion
        #region PatternGenerator Property

        /// <summary>Gets or sets the PatternGenerator.</summary>
        /// <value>The PatternGenerator.</value>
        public override byte Current
        {
            set
            {
                if (base.NotImplemented)
                {
                    return;
                }
                // An assignment for which base.Equals(value) holds is skipped without a device
                // call.
                if (!base.Equals(value))
                {
                    if (device != null)
                    {
                        try
                        {
                            device.PatternGenerator = value;
                        }
                       catch (Exception ex)
                        {
                            if (ex is NotImplementedException)
                            {
                                // A missing pattern generator is logged only as a warning and the
                                // cached pattern stays as it was.
                                Logger.Write("PatternGeneratorProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                base.NotImplemented = true;
                                return;
                            }
                            if (ex is ArgumentException)
                            {
                                // A pattern the device rejects is logged as an error before the
                                // wrapped exception is thrown.
                                Logger.Write("PatternGeneratorProperty", this.Name + " Value out of range: " + value.ToString(), Logger.TYPE_ERROR);
                                throw new ArgumentException(this.Name + " Value out of range: " + value.ToString(), ex);
                            }
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("PatternGeneratorProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                    }
                    // Stored after the device attempt, so a rejected or failed write leaves the
                    // cached value alone.
                    base.Current = value;
                }
            }
        }
        #endregion
    }
    #endregion

    #region "BITStatusProperty"
    /// <summary>
    /// Holds a byte status read once from the device by the normal constructor; no member here
    /// reads it again and the setter never writes to the device, so Current changes only when code
    /// assigns it.
    /// </summary>
    [Serializable]
    public class BITStatusProperty : KVL_Byte
    {
        [NonSerialized]
        DXMBaseControl baseCtrl;
        [NonSerialized]
        IDXMDevice2 device;

        #region "Subclass Constructors"
        public BITStatusProperty(byte currentVal)
            : base("BITStatus", currentVal, true)
        {
        }
        #endregion
        #region Normal constructor

        /// <summary>
        /// The caller supplies no range or default; all base arguments are fixed in the base call.
        /// </summary>
        public BITStatusProperty(DXMBaseControl baseCtrl)
            : base("BITStatus", 0, 255, 0, 1)
        {
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // This single read at construction is the only place the status is taken
                        // from the device.
                        base.Current = device.BITStatus;
                    }
                    catch (NotImplementedException e)
                    {
                        base.NotImplemented = true;
                        Logger.Write("BITStatusProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception e)
                    {
                        base.Enabled = false;
                        Logger.Write("BITStatusProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                baseCtrl.propList.Add(this);
            }
        }

        #endregion
        #region BITStatus Property

        /// <summary>Gets or sets the BITStatus.</summary>
        /// <value>The BITStatus.</value>
        public override byte Current
        {
            set
            {
                // A status the device reported as missing ignores every assignment.
                if (base.NotImplemented)
                {
                    return;
                }
                // Only the cache is updated; the device is never written from here.
                if (!base.Equals(value))
                {
                    base.Current = value;
                }
            }
        }
        #endregion
    }
    #endregion
    #region "TemperatureStatusProperty"
    /// <summary>
    /// Each instance holds one temperature reading, selected by the index passed to
    /// get_TemperatureStatus.
    /// </summary>
    [Serializable]
    public class TemperatureStatusProperty : KVL_SByte
    {
        [NonSerialized]
        DXMBaseControl baseCtrl;
        [NonSerialized]
        IDXMDevice2 device;
        /// <summary>
        /// Which reading this instance holds; it is fixed at construction and exposed read-only
        /// through Index.
        /// </summary>
        int index = 0;

        #region "Subclass Constructors"
        /// <summary>
        /// Stores the index even without a device, so Index is set on value-only instances too.
        /// </summary>
        public TemperatureStatusProperty(int index, sbyte currentVal)
            : base("TemperatureStatus", currentVal, true)
        {
            this.index = index;
        }
        #endregion
        #region Normal constructor

        /// <summary>
        /// The sbyte bounds passed to the base cover the whole signed byte range, so negative
        /// readings fit.
        /// </summary>
        public TemperatureStatusProperty(int index, DXMBaseControl baseCtrl) : base("TemperatureStatus",sbyte.MinValue,sbyte.MaxValue,0,1)
        {
            this.index = index;
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // The index is not checked here; if the device rejects it and throws
                        // something other than NotImplementedException, the property is only
                        // disabled.
                        base.Current = device.get_TemperatureStatus(index);
                    }
                    catch (NotImplementedException e)
                    {
                        base.NotImplemented = true;
                        Logger.Write("TemperatureStatusProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception e)
                    {
                        base.Enabled = false;
                        Logger.Write("TemperatureStatusProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                // Every constructed index is added to the control's list separately.
                baseCtrl.propList.Add(this);
            }
        }

        #endregion
        #region TemperatureStatus Property

        /// <summary>Gets or sets the TemperatureStatus.</summary>
        /// <value>The TemperatureStatus.</value>
        public override sbyte Current
        {
            set
            {
                if (base.NotImplemented)
                {
                    return;
                }
                // Only the cache changes; no temperature value is sent to the device.
                if (!base.Equals(value))
                {
                    base.Current = value;
                }
            }
        }
        #endregion
        #region Index Property

        /// <summary>
        /// Read-only; there is no way to switch an instance to another reading after construction.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
        }

        #endregion
    }
    #endregion

    #region "ColorCodingProperty"
    #region "Documentation"
    /// <summary>Specifies the format of the image from the camera in terms of colors and color codings</summary>
    #endregion
    [Serializable]
    public class ColorCodingProperty : KVL_Enum
    {
        /// <summary>
        /// Unlike the other properties, this one also uses baseCtrl after construction: the setter
        /// reaches dynLinkControl and the dependent properties through it.
        /// </summary>
        [NonSerialized]
        DXMBaseControl baseCtrl;
        [NonSerialized]
        IDXMDevice2 device;

        #region "Subclass Constructors"
        public ColorCodingProperty(byte currentVal)
            : base("ColorCoding", currentVal, true)
        {
        }
        #endregion
        #region Normal constructor

        /// <summary>
        /// Builds the colour coding property, reads the current coding and sets the dependent
        /// properties to match it.
        /// </summary>
        public ColorCodingProperty(Type range, byte defaultVal, DXMBaseControl baseCtrl) : base("ColorCoding", range, defaultVal)
        {
            // Set on every instance built by this constructor, before the device read and whether
            // or not a device exists; the value-only constructor never sets it.
            this.FormatChanging = true;
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // Dependent properties get their Enabled state from the coding read here;
                        // UpdateDependentProperties is not called, so frame time and readout area
                        // are not reloaded at construction.
                        base.Current = device.ColorCoding;
                        EnableDependentProperties();
                    }
                    catch (NotImplementedException e)
                    {
                        // If EnableDependentProperties throws, the same handlers run as for a
                        // failed read, although the coding read just before is already cached.
                        base.NotImplemented = true;
                        Logger.Write("ColorCodingProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception e)
                    {
                        base.Enabled = false;
                        Logger.Write("ColorCodingProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                // Registered after the dependent properties were adjusted.
                baseCtrl.propList.Add(this);
            }
        }

        #endregion
        #region ColorCoding Property

        /// <summary>Gets or sets the ColorCoding.</summary>
        /// <value>The ColorCoding.</value>
        public override byte Current
        {
            set
            {
                if (base.NotImplemented)
                {
                    return;
                }
                bool execute = false;
                // UpdateMode forces the device write even when base.Equals(value) holds, for
                // example to push an unchanged coding again; otherwise an equal value is skipped.
                if (base.UpdateMode)
                {
                    execute = true;
                }
                else
                {
                    execute = !base.Equals(value);
                }

                if (execute)
                {
                    // Without a device the value is only cached; with one it is stored after the
                    // device write, so a rejected or failed write leaves the cached value alone.
                    if (device == null)
                        base.Current = value;
                    if (device != null)
                    {
                        // Starts false so the finally block does not relink when Unlink was never
                        // called, as when dynLinkControl is null.
                        bool linkState=false;
                        try
                        {
                            // The link is dropped before the format changes, and the result of
                            // Unlink records whether it has to be restored.
                            if(baseCtrl.dynLinkControl!=null)
                                linkState=baseCtrl.dynLinkControl.Unlink();
                            // Order matters: the cache is updated before
                            // EnableDependentProperties, which reads base.Current, and
                            // UpdateDependentProperties then reloads the frame time and readout
                            // area the device reports after the write.
                            device.ColorCoding = value;
                            base.Current = value;
                            EnableDependentProperties();
                            UpdateDependentProperties();
                        }
                       catch (Exception ex)
                        {
                            // A NotImplementedException from the write marks the property as not
                            // implemented, so every later write returns early. Any other error is
                            // logged and rethrown.
                            if (ex is NotImplementedException)
                            {
                                Logger.Write("ColorCodingProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                // Unlike the other setters there is no return here: the exception
                                // matches neither later test, so it is swallowed, the finally
                                // block still relinks and the cache keeps its old value.
                                base.NotImplemented = true;
                            }
                            if (ex is ArgumentException)
                            {
                                Logger.Write("ColorCodingProperty", this.Name + " Value out of range: " + value.ToString(), Logger.TYPE_ERROR);
                                // The ArgumentException is rethrown with the property name and
                                // value after being logged as a hard error.
                                throw new ArgumentException(this.Name + " Value out of range: " + value.ToString(), ex);
                            }
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("ColorCodingProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                // Plain rethrow keeps the original stack trace for errors that are
                                // neither missing features nor range errors.
                                throw;
                            }
                        }
                        finally
                        {
                            // The link is restored only if Unlink reported it had been active, so
                            // a graph that was unlinked before the change stays unlinked; it is
                            // also restored when the write or a dependent update throws.
                            if (linkState && baseCtrl.dynLinkControl != null)
                                baseCtrl.dynLinkControl.Link();
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Sets Enabled on the properties that depend on the colour coding, the binning and the
        /// device name, null-checking each of them first. Nothing changes on a monochrome camera,
        /// and in every branch a property not named keeps its current state.
        /// </summary>
        private void EnableDependentProperties()
        {
            if (baseCtrl.IsColorCamera)
            {
                // This coding switches off gamma, both line generators and all image and colour
                // adjustments, whatever the binning.
                if (base.Current == (Convert.ToByte(DXMEnums.ColorCodecColor21.D12)))
                {
                    if (baseCtrl.GammaIndex != null)
                    {
                        baseCtrl.GammaIndex.Enabled = false;
                    }

                    // No linegenerators in Debayer Modes
                    if (baseCtrl.LineGeneratorPosition(0) != null)
                    {
                        baseCtrl.LineGeneratorPosition(0).Enabled = false;
                    }
                    if (baseCtrl.LineGeneratorShow(0) != null)
                    {
                        baseCtrl.LineGeneratorShow(0).Enabled = false;
                    }
                    if (baseCtrl.LineGeneratorStyle(0) != null)
                    {
                        baseCtrl.LineGeneratorStyle(0).Enabled = false;
                    }
                    if (baseCtrl.LineGeneratorPosition(1) != null)
                    {
                        baseCtrl.LineGeneratorPosition(1).Enabled = false;
                    }
                    if (baseCtrl.LineGeneratorShow(1) != null)
                    {
                        baseCtrl.LineGeneratorShow(1).Enabled = false;
                    }
                    if (baseCtrl.LineGeneratorStyle(1) != null)
                    {
                        baseCtrl.LineGeneratorStyle(1).Enabled = false;
                    }
                    if (baseCtrl.LineGeneratorSize != null)
                    {
                        baseCtrl.LineGeneratorSize.Enabled = false;
                    }

                    if (baseCtrl.Brightness != null)
                    {
                        baseCtrl.Brightness.Enabled = false;
                    }
                    if (baseCtrl.Contrast != null)
                    {
                        baseCtrl.Contrast.Enabled = false;
                    }
                    if (baseCtrl.Sharpness != null)
                    {
                        baseCtrl.Sharpness.Enabled = false;
                    }
                    if (baseCtrl.ColorSaturation != null)
                    {
                        baseCtrl.ColorSaturation.Enabled = false;
                    }
                    if (baseCtrl.ColorBalanceRGB != null)
                    {
                        baseCtrl.ColorBalanceRGB.Enabled = false;
                    }
                    if (baseCtrl.AutoWhiteset != null)
                    {
                        baseCtrl.AutoWhiteset.Enabled = false;
                    }
                    if (baseCtrl.LightSource != null)
                    {
                        baseCtrl.LightSource.Enabled = false;
                    }
                }
                else
                {
                    // For any other coding a control without Binning gets no changes at all, so
                    // properties disabled by an earlier switch to the D12 coding stay disabled.
                    if (baseCtrl.Binning != null)
                    {
                        // Gamma and the basic image adjustments are re-enabled for every binning.
                        if (baseCtrl.GammaIndex != null)
                        {
                            baseCtrl.GammaIndex.Enabled = true;
                        }
                        if (baseCtrl.Brightness != null)
                        {
                            baseCtrl.Brightness.Enabled = true;
                        }
                        if (baseCtrl.Contrast != null)
                        {
                            baseCtrl.Contrast.Enabled = true;
                        }
                        if (baseCtrl.Sharpness != null)
                        {
                            baseCtrl.Sharpness.Enabled = true;
                        }
                        // Line generators and colour adjustments come back only with 1x1 binning
                        // in both directions.
                        if (baseCtrl.Binning.Current.hBinning == Convert.ToByte(DXMEnums.BinningColorV21.binning1x) && baseCtrl.Binning.Current.vBinning == Convert.ToByte(DXMEnums.BinningColorV21.binning1x))
                        {
                            // Linegenerator is only in bin1x mode possible of the original (V2.2) sensor
                            if (baseCtrl.LineGeneratorPosition(0) != null)
                            {
                                baseCtrl.LineGeneratorPosition(0).Enabled = true;
                            }
                            if (baseCtrl.LineGeneratorShow(0) != null)
                            {
                                baseCtrl.LineGeneratorShow(0).Enabled = true;
                            }
                            if (baseCtrl.LineGeneratorStyle(0) != null)
                            {
                                baseCtrl.LineGeneratorStyle(0).Enabled = true;
                            }
                            if (baseCtrl.LineGeneratorPosition(1) != null)
                            {
                                baseCtrl.LineGeneratorPosition(1).Enabled = true;
                            }
                            if (baseCtrl.LineGeneratorShow(1) != null)
                            {
                                baseCtrl.LineGeneratorShow(1).Enabled = true;
                            }
                            if (baseCtrl.LineGeneratorStyle(1) != null)
                            {
                                baseCtrl.LineGeneratorStyle(1).Enabled = true;
                            }
                            if (baseCtrl.LineGeneratorSize != null)
                            {
                                baseCtrl.LineGeneratorSize.Enabled = true;
                            }

                            if (baseCtrl.ColorSaturation != null)
                            {
                                baseCtrl.ColorSaturation.Enabled = true;
                            }
                            if (baseCtrl.ColorBalanceRGB != null)
                            {
                                baseCtrl.ColorBalanceRGB.Enabled = true;
                            }
                            if (baseCtrl.AutoWhiteset != null)
                            {
                                baseCtrl.AutoWhiteset.Enabled = true;
                            }
                            if (baseCtrl.LightSource != null)
                            {
                                baseCtrl.LightSource.Enabled = true;
                            }
                        }
                        else if (baseCtrl.Binning.Current.hBinning == Convert.ToByte(DXMEnums.BinningColorV21.binning2x) && baseCtrl.Binning.Current.vBinning == Convert.ToByte(DXMEnums.BinningColorV21.binning2x)
                            // disable Color Props when Model is 4040DFC/FAST(-274) and Binning is bin2x
                            && baseCtrl.DeviceName.Current.Contains("40") && baseCtrl.DeviceName.Current.Contains("-274"))
                        {
                            // Here the same group is disabled; with any other binning, for example
                            // 2x1, or with 2x2 on a camera whose name lacks either substring, the
                            // group keeps the state it had.
                            if (baseCtrl.LineGeneratorPosition(0) != null)
                            {
                                baseCtrl.LineGeneratorPosition(0).Enabled = false;
                            }
                            if (baseCtrl.LineGeneratorShow(0) != null)
                            {
                                baseCtrl.LineGeneratorShow(0).Enabled = false;
                            }
                            if (baseCtrl.LineGeneratorStyle(0) != null)
                            {
                                baseCtrl.LineGeneratorStyle(0).Enabled = false;
                            }
                            if (baseCtrl.LineGeneratorPosition(1) != null)
                            {
                                baseCtrl.LineGeneratorPosition(1).Enabled = false;
                            }
                            if (baseCtrl.LineGeneratorShow(1) != null)
                            {
                                baseCtrl.LineGeneratorShow(1).Enabled = false;
                            }
                            if (baseCtrl.LineGeneratorStyle(1) != null)
                            {
                                baseCtrl.LineGeneratorStyle(1).Enabled = false;
                            }
                            if (baseCtrl.LineGeneratorSize != null)
                            {
                                baseCtrl.LineGeneratorSize.Enabled = false;
                            }

                            if (baseCtrl.ColorSaturation != null)
                            {
                                baseCtrl.ColorSaturation.Enabled = false;
                            }
                            if (baseCtrl.ColorBalanceRGB != null)
                            {
                                baseCtrl.ColorBalanceRGB.Enabled = false;
                            }
                            if (baseCtrl.AutoWhiteset != null)
                            {
                                baseCtrl.AutoWhiteset.Enabled = false;
                            }
                            if (baseCtrl.LightSource != null)
                            {
                                baseCtrl.LightSource.Enabled = false;
                            }
                        }
                    }
                }
            }
        }




        /// <summary>
        /// Called only from the setter after a successful device write, where device is non-null,
        /// so it does not check device itself. Each target is reloaded from the device through its
        /// own Current setter.
        /// </summary>
        private void UpdateDependentProperties()
        {
            if (baseCtrl.TimeBetweenFrames != null)
            {
                // TimeBetweenFramesProperty's setter only caches, so this assignment is how the
                // new frame time reaches it.
                baseCtrl.TimeBetweenFrames.Current = device.TimeBetweenFrames;
            }

            #region Domain and Area
            // The active readout domain is read from the device first. The area that ends up
            // in ReadoutArea is taken from this domain, not from device.ReadoutArea.
            if (baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.active) != null)
            {
                baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.active).Current = device.get_ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.active);
                // area holds the domain value just assigned, read back through the domain
                // property's getter.
                KArea area = baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.active).Current;
                if (baseCtrl.ReadoutArea != null)
                {
                    // ReadoutArea first gets the device's own area and is then overwritten below,
                    // so after this method it holds the domain-derived area.
                    baseCtrl.ReadoutArea.Current = device.ReadoutArea;
                    // The adjustment applies only when the lower-cased device name contains "fw",
                    // the camera is a colour camera and the function model version is 2.0 to 2.2;
                    // for any other camera the domain area is used unchanged.
                    if (baseCtrl.DeviceName.Current.ToLower().Contains("fw") && baseCtrl.IsColorCamera &&
                            baseCtrl.FunctionModelVersion.Current.major == 2 && baseCtrl.FunctionModelVersion.Current.minor <= 2)
                    {
                        // this is a Fire WorX cam. Probably we have a Color Bug
                        // due to the underlying software of the cam the ReadoutArea 
                        // has wrong boundaries for CMOS Color cams
                        area.start.x = area.start.x + 2;
                        // Worked example: a domain with x from 0 to 1279 and y ending at 1023
                        // becomes x from 2 to 1277 with y ending at 1019; the start y is not
                        // changed.
                        area.end.x = area.end.x - 2;
                        area.end.y = area.end.y - 4;
                    }

                    baseCtrl.ReadoutArea.Current = area;
                }
            }
        }
        #endregion
    }
    #endregion

    #region "ImageSizeProperty"
    /// <summary>Specifies the size of the image from the camera</summary>
    [Serializable]
    public class ImageSizeProperty : KVL_Size
    {
        /// <summary>
        /// Not serialized; null after deserialization, when the setter only caches.
        /// </summary>
        [NonSerialized]
        DXMBaseControl baseCtrl;
        [NonSerialized]
        IDXMDevice2 device;

        #region "Subclass Constructors"
        public ImageSizeProperty(KSize currentVal)
            : base("ImageSize", currentVal, true)
        {
        }
        #endregion
        #region Normal constructor

        /// <summary>
        /// The base gets only the name, with no limits or default, so without a device or after a
        /// failed read the size is whatever the base constructor leaves.
        /// </summary>
        public ImageSizeProperty(DXMBaseControl baseCtrl)
            : base("ImageSize")
        {
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // The image size is taken from the device once, here; nothing in this
                        // class reads it again.
                        base.Current = device.ImageSize;
                    }
                    catch (NotImplementedException e)
                    {
                        base.NotImplemented = true;
                        Logger.Write("ImageSizeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception e)
                    {
                        // Any read error other than NotImplementedException only clears Enabled.
                        base.Enabled = false;
                        Logger.Write("ImageSizeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                // Added to the control's list even without a device.
                baseCtrl.propList.Add(this);
            }
        }

        #endregion
        #region ImageSize Property

        /// <summary>Gets or sets the ImageSize.</summary>
        /// <value>The ImageSize.</value>
        public override KSize Current
        {
            set
            {
                if (base.NotImplemented)
                {
                    return;
                }
                // Only the cache is updated; an image size is never written to the device from
                // here.
                if (!base.Equals(value))
                {
                    base.Current = value;
                }
            }
        }

        #endregion
    }
    #endregion

    #region "TimeBetweenFrames Property"
    /// <summary>
    /// Holds the frame time read from the device; ColorCodingProperty refreshes it after a coding
    /// change, and the setter never writes it back to the device.
    /// </summary>
    [Serializable]
    public class TimeBetweenFramesProperty : KVL_UInt32
    {
        [NonSerialized]
        DXMBaseControl baseCtrl;
        [NonSerialized]
        IDXMDevice2 device;

        #region Subclass Constructors
        public TimeBetweenFramesProperty(uint currentVal)
            : base("TimeBetweenFrames", currentVal, true)
        {
        }
        #endregion
        #region Normal constructor

        /// <summary>
        /// The full uint range is passed as limits together with a fixed third argument; the device
        /// read below sets Current when it succeeds.
        /// </summary>
        public TimeBetweenFramesProperty(DXMBaseControl baseCtrl)
            : base("TimeBetweenFrames", uint.MinValue, uint.MaxValue, 666)
        {
            this.baseCtrl = baseCtrl;
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // A failed read leaves whatever value the base constructor set up.
                        base.Current = device.TimeBetweenFrames;
                    }
                    catch (NotImplementedException e)
                    {
                        base.NotImplemented = true;
                        Logger.Write("TimeBetweenFramesProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception e)
                    {
                        base.Enabled = false;
                        Logger.Write("TimeBetweenFramesProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                // Registered so that the control can reach the frame time property through its
                // list.
                baseCtrl.propList.Add(this);
            }
        }

        #endregion
        #region TimeBetweenFrames Property

        /// <summary>Gets or sets the TimeBetweenFrames.</summary>
        /// <value>The TimeBetweenFrames.</value>
        public override uint Current
        {
            set
            {
                // After the device reported the frame time as missing, assignments, including
                // those from ColorCodingProperty, are ignored.
                if (base.NotImplemented)
                {
                    return;
                }
                if (!base.Equals(value))
                {
                    // Only the cache changes, so a value assigned here does not alter the camera's
                    // frame timing.
                    base.Current = value;
                }
            }
        }
        #endregion
    }
    #endregion
}
