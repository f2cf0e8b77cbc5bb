/*
 * Exposes individual settings of a device reached through DXMBaseControl as typed value
 * properties, each caching its value in a KVL_* base class and passing writes on to a device
 * interface taken from the control. Each class has two kinds of constructor. A value-only one
 * passes a name, a value and a true flag to the base and touches no device. A full one stores the
 * control, picks the needed interface from it, reads the current setting, and adds the property to
 * the control's propList. Setters return early when the property is NotImplemented and write only
 * when base.Equals(value) is false. The packet-size and signature-mode setters take the control's
 * dynamic link down around the write, then refresh sibling properties on the same control.
 */
using System;
using System.Windows.Forms;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    #region LineGeneratorPosition
    /// <summary>
    /// A position property with an index that picks which entry get_LGPosition and set_LGPosition
    /// address. The control and device fields are NonSerialized but index is not. A deserialized
    /// instance therefore keeps its value and index, with device null, and its setter then only
    /// changes the cached value.
    /// </summary>
    [Serializable()]
    public class LineGeneratorPositionProperty : KVL_Position
    {
        /// <summary>
        /// The owning control, used to find the device interface and to register in propList; null
        /// for value-only instances.
        /// </summary>
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        /// <summary>
        /// Only assigned when baseCtrl is not null, so a non-null device implies a usable control;
        /// a null device makes the setter cache-only.
        /// </summary>
        [NonSerialized()]
        IDXMDevice2 device;

        /// <summary>
        /// Serialized along with the value and passed unchanged to both the device read and the
        /// device write.
        /// </summary>
        int index;

        #region Constructors
        /// <summary>
        /// Value-only constructor: no control is given, so the instance is never registered and
        /// never reaches the device.
        /// </summary>
        public LineGeneratorPositionProperty(int index, KPosition currentVal)
            : base("LGPosition", currentVal, true)
        {
            this.index = index;
        }
        
        /// <summary>
        /// The base constructor sets the min/max/default range first, so the device read below
        /// replaces the default inside an already built property.
        /// </summary>
        public LineGeneratorPositionProperty(int index, KPosition min, KPosition max, KPosition defaultVal, DXMBaseControl baseCtrl)
            : base("LGPosition", min, max, defaultVal)
        {
            this.baseCtrl = baseCtrl;
            this.index = index;

            // With a null control the property keeps the default and is neither wired to a device
            // nor listed anywhere.
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // On success the position reported by the device replaces the default as
                        // the cached value.
                        base.Current = device.get_LGPosition(index);
                    }
                    catch (NotImplementedException nie)
                    {
                        // NotImplemented makes every later set return at once, while Enabled =
                        // false on other errors does not stop this class's setter from trying the
                        // device.
                        base.NotImplemented = true;
                        Logger.Write("LineGeneratorPositionProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("LineGeneratorPositionProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                // Registration happens even when device is null or the read failed, so the
                // control's list can hold properties in any of those states.
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        /// <summary>
        /// Only the setter is overridden; reads come straight from the base's cached value.
        /// </summary>
        public override KPosition Current
        {
            set
            {
                // Once a read or write has marked the property NotImplemented, later assignments
                // change neither the cache nor the device.
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    // The cached value is updated before the device write. If the write fails, the
                    // cache still holds the new value; errors other than NotImplementedException
                    // are passed on to the caller.
                    base.Current = value;

                    if (device != null)
                    {
                        try
                        {
                            // The stored index picks which position the device writes.
                            device.set_LGPosition(index, value);
                        }
                        catch (Exception ex)
                        {
                            // A NotImplementedException is logged as a warning and marks the
                            // property, then fails both following checks and is swallowed, so the
                            // caller sees no error.
                            if (ex is NotImplementedException)
                            {
                                Logger.Write("LineGeneratorPositionProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                                base.NotImplemented = true;
                            }
                            // ArgumentOutOfRangeException and ArgumentNullException derive from
                            // ArgumentException, so they also land here and are rethrown as a new
                            // ArgumentException naming the property and value, with the device
                            // error kept as the inner exception.
                            if (ex is ArgumentException)
                            {
                                Logger.Write("LineGeneratorPositionProperty", base.Name + " Value out of range: " + value.ToString(), Logger.TYPE_ERROR);
                                throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
                            }
                            // Every other exception type is logged as an error and rethrown with
                            // throw; so the original stack trace is kept.
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("LineGeneratorPositionProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read-only, so the index chosen at construction stays fixed for the life of the instance.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
        }
    }
    #endregion

    #region GammaIndex
    /// <summary>
    /// Signed-byte gamma setting read from and written to device.GammaIndex, following the same
    /// cache-then-device pattern as the position property but without an index.
    /// </summary>
    [Serializable()]
    public class GammaIndexProperty : KVL_SByte
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMDevice2 device;

        #region Constructors
        /// <summary>
        /// Value-only constructor with no control, so the setter can only update the cache.
        /// </summary>
        public GammaIndexProperty(sbyte currentVal)
            : base("GammaIndex", currentVal, true)
        {
        }

        /// <summary>
        /// The step size is passed to the base together with the range; the setter in this class
        /// does not look at it.
        /// </summary>
        public GammaIndexProperty(sbyte minVal, sbyte maxVal, sbyte defaultVal, sbyte stepSize, DXMBaseControl baseCtrl)
            : base("GammaIndex", minVal, maxVal, defaultVal, stepSize)
        {
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // The device's current gamma replaces the default when the read succeeds.
                        base.Current = device.GammaIndex;
                    }
                    catch (NotImplementedException nie)
                    {
                        base.NotImplemented = true;
                        Logger.Write("GammaIndexProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("GammaIndexProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                // Registered whether or not the device read worked.
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        public override sbyte Current
        {
            set
            {
                // A property marked NotImplemented ignores assignments completely.
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    // The cache is updated before the device is touched, so the write below sees
                    // the new value already in place.
                    base.Current = value;

                    if (device != null)
                    {
                        try
                        {
                            // A device error here goes to the catch below, which sorts it by
                            // exception type.
                            device.GammaIndex = value;
                        }
                        catch (Exception ex)
                        {
                            // NotImplementedException is logged and swallowed after marking the
                            // property, so later sets return early.
                            if (ex is NotImplementedException)
                            {
                                Logger.Write("GammaIndexProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                                base.NotImplemented = true;
                            }
                            // Range errors are rethrown as ArgumentException carrying the property
                            // name and value, with the device error as inner exception.
                            if (ex is ArgumentException)
                            {
                                Logger.Write("GammaIndexProperty", base.Name + " Value out of range: " + value.ToString(), Logger.TYPE_ERROR);
                                throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
                            }
                            // Any other failure is logged at error level and rethrown unchanged.
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("GammaIndexProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region PacketSize
    /// <summary>
    /// Packet-size property whose device write needs the video link taken down, and which refreshes
    /// the control's frame timing afterwards.
    /// </summary>
    [Serializable()]
    public class PacketSizeProperty : KVL_UInt16
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMDevice2 device;

        #region Constructors
        /// <summary>
        /// Value-only constructor; without a control there is no device, no link handling and no
        /// registration.
        /// </summary>
        public PacketSizeProperty(ushort currentVal)
            : base("PacketSize", currentVal, true)
        {
        }

        /// <summary>
        /// Full constructor; the range and step size go to the base, and the device is queried for
        /// the actual packet size.
        /// </summary>
        public PacketSizeProperty(ushort minVal, ushort maxVal, ushort defaultVal, ushort stepSize, DXMBaseControl baseCtrl)
            : base("PacketSize", minVal, maxVal, defaultVal, stepSize)
        {
            // Set before the device is touched, so the FormatChanging flag is on even when the
            // read below fails.
            base.FormatChanging = true;
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // A successful read replaces the default with the device's packet size.
                        base.Current = device.PacketSize;
                    }
                    catch (NotImplementedException nie)
                    {
                        base.NotImplemented = true;
                        Logger.Write("PacketSizeProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("PacketSizeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                // Registered regardless of the read outcome, like the other properties.
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        public override ushort Current
        {
            set
            {
                // Once marked NotImplemented, assignments are ignored.
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    // The requested value is cached first; the read-back below may replace it.
                    base.Current = value;

                    // When base.UpdateMode is true only the cache changes: no unlink, no device
                    // write and no timing refresh. A non-null device also means baseCtrl is set,
                    // so the block can use the control directly.
                    if (device != null && !base.UpdateMode)
                    {
                        try
                        {
                            // The packet size can only be changed with the video link taken down.
                            // The order is unlink, write, then link again in the finally below, so
                            // the link also comes back when the write fails.
                            if (baseCtrl.dynLinkControl != null)
                            {
                                // The return value of Unlink is not used here, so the finally
                                // block relinks whenever a link control exists, whatever Unlink
                                // did.
                                baseCtrl.dynLinkControl.Unlink();
                            }
                            // If this write throws, the read-back and the frame timing refresh are
                            // skipped, but the finally block still runs.
                            device.PacketSize = value;
                            // The value the device actually took is read back, so the cache
                            // follows the device rather than the request. If 1500 is requested and
                            // the device reports 1496, the cache holds 1496, and error messages
                            // built later use 1496 as well.
                            value = device.PacketSize;
                            // The second assignment goes through the base setter directly, so it
                            // does not run this override again.
                            base.Current = value;

                            // The timing value is read from the device after the packet-size
                            // write, so it reflects the new setting; it is skipped when the
                            // control has no TimeBetweenFrames property.
                            if (baseCtrl.TimeBetweenFrames != null)
                            {
                                //New framerate
                                baseCtrl.TimeBetweenFrames.Current = device.TimeBetweenFrames;
                            }
                        }
                        catch (Exception ex)
                        {
                            // NotImplementedException is logged and swallowed after marking the
                            // property; the finally block still relinks.
                            if (ex is NotImplementedException)
                            {
                                Logger.Write("PacketSizeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                                base.NotImplemented = true;
                            }
                            // Range errors, including a failing frame-timing assignment that
                            // throws ArgumentException, are rethrown under this property's name.
                            if (ex is ArgumentException)
                            {
                                Logger.Write("PacketSizeProperty", base.Name + " Value out of range: " + value.ToString(), Logger.TYPE_ERROR);
                                throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
                            }
                            // Other exceptions are logged as errors and rethrown after the finally
                            // block has relinked.
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("PacketSizeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                        finally
                        {
                            if (baseCtrl.dynLinkControl != null)
                            {
                                baseCtrl.dynLinkControl.Link();
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region ReadoutTime
    /// <summary>
    /// Readout time whose value comes from the device at construction and is otherwise only held in
    /// the cache; this class never writes it to the device.
    /// </summary>
    [Serializable()]
    public class ReadoutTimeProperty : KVL_UInt32
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMDevice2 device;

        #region Constructors
        /// <summary>
        /// Value-only constructor with no control.
        /// </summary>
        public ReadoutTimeProperty(uint currentVal)
            : base("ReadoutTime", currentVal, true)
        {
        }

        /// <summary>
        /// Takes only the control; the range is fixed to the full uint range and the default is a
        /// fixed literal.
        /// </summary>
        public ReadoutTimeProperty(DXMBaseControl baseCtrl)
            : base("ReadoutTime", 0, UInt32.MaxValue, 666)
        {
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // The device's readout time replaces the default when the read succeeds.
                        base.Current = device.ReadoutTime;
                    }
                    catch (NotImplementedException nie)
                    {
                        base.NotImplemented = true;
                        Logger.Write("ReadoutTimeProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("ReadoutTimeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                // Registered in the control's list whether or not the read worked.
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        /// <summary>
        /// The setter only updates the cache. SlowScanProperty assigns the device's readout time to
        /// the control's ReadoutTime through Current after a slow-scan change.
        /// </summary>
        public override uint Current
        {
            set
            {
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    base.Current = value;
                }
            }
        }
    }
    #endregion

    #region PixelClock
    /// <summary>
    /// Pixel clock that, like the readout time, is read from the device at construction and
    /// afterwards only cached.
    /// </summary>
    [Serializable()]
    public class PixelClockProperty : KVL_UInt32
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMDevice2 device;

        #region Constructors
        public PixelClockProperty(uint currentVal)
            : base("PixelClock", currentVal, true)
        {
        }

        /// <summary>
        /// The range is fixed to the full uint range; only the control is supplied.
        /// </summary>
        public PixelClockProperty(DXMBaseControl baseCtrl)
            : base("PixelClock", 0, UInt32.MaxValue, 666)
        {
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                if (device != null)
                {
                    try
                    {
                        // A successful read replaces the default with the device's pixel clock.
                        base.Current = device.PixelClock;
                    }
                    catch (NotImplementedException nie)
                    {
                        base.NotImplemented = true;
                        Logger.Write("PixelClockProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("PixelClockProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        /// <summary>
        /// Cache-only setter; SlowScanProperty refreshes the control's PixelClock through it.
        /// </summary>
        public override uint Current
        {
            set
            {
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    base.Current = value;
                }
            }
        }
    }
    #endregion

    #region CoolingMode
    /// <summary>
    /// Enum-ranged cooling mode stored as a byte and read from and written to
    /// IDXMCooling.CcdCooling rather than the main device interface.
    /// </summary>
    [Serializable()]
    public class CoolingModeProperty : KVL_Enum
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMDevice2 device;

        [NonSerialized()]
        IDXMCooling cooling;

        #region Constructors
        /// <summary>
        /// Value-only constructor; no control, so no cooling interface is ever looked up.
        /// </summary>
        public CoolingModeProperty(byte current)
            : base("CoolingMode", current, true) 
        {
        }

        /// <summary>
        /// range is the Type the base uses as the set of allowed values, and defaultVal is one of
        /// them as a byte.
        /// </summary>
        public CoolingModeProperty(Type range, byte defaultVal, DXMBaseControl baseCtrl)
            : base("CoolingMode", range, defaultVal)
        {
            this.baseCtrl = baseCtrl;


            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                cooling = baseCtrl.dxmCoolingControl;

                // The initial read depends on the cooling interface only, so a control without
                // cooling support leaves the default in place but still registers the property.
                if (cooling != null)
                {
                    try
                    {
                        byte value = cooling.CcdCooling;
                        base.Current = value;
                        // Each successful read is logged at info level with the byte value.
                        Logger.Write("CoolingModeProperty", "GetCoolingMode " + value.ToString(), Logger.TYPE_INFO);
                    }
                    catch (NotImplementedException nie)
                    {
                        base.NotImplemented = true;
                        Logger.Write("CoolingModeProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("CoolingModeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        /// <summary>
        /// Every read of Current writes an info log line, so code that polls this property produces
        /// one line per access.
        /// </summary>
        public override byte Current
        {
            get
            {
                byte value = base.Current;
                Logger.Write("CoolingModeProperty", "GetCoolingMode " + value.ToString(), Logger.TYPE_INFO);
                return value;
            }
            set
            {
                // Assignments are ignored once the property is NotImplemented.
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    byte oldVal = base.Current;
                    base.Current = value;

                    // The cooling interface is fetched from the control again on every set, so a
                    // handle attached after construction is still used. A value-only or
                    // deserialized instance has no control, so only its cached value changes.
                    if (baseCtrl != null)
                        cooling = baseCtrl.dxmCoolingControl;
                    // With no cooling interface the new value exists only in the cache.
                    if (cooling != null)
                    {
                        try
                        {
                            // On success the set is logged at info level; a failure skips that log
                            // line.
                            cooling.CcdCooling = value;
                            Logger.Write("CoolingModeProperty", "SetCoolingMode " + value.ToString(), Logger.TYPE_INFO);
                        }
                        catch (Exception ex)
                        {
                            // NotImplementedException marks the property and is then swallowed by
                            // the checks below.
                            if (ex is NotImplementedException)
                            {
                                base.NotImplemented = true;
                                Logger.Write("CoolingModeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                            }
                            // Rejected values are logged at warning level and rethrown as
                            // ArgumentException naming the property, with the device error as
                            // inner exception.
                            if (ex is ArgumentException)
                            {
                                Logger.Write("CoolingModeProperty", base.Name + ": " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(base.Name + ": " + value.ToString(), ex);
                            }
                            // Remaining failures are logged as errors and rethrown unchanged.
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("CoolingModeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region CoolingStatus
    /// <summary>
    /// Cooling status read once from IDXMCooling.CcdCoolingStatus in the constructor and then
    /// served from the cache; this class overrides only the getter and never reads the status
    /// again.
    /// </summary>
    [Serializable()]
    public class CoolingStatusProperty : KVL_Byte
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMDevice2 device;

        [NonSerialized()]
        IDXMCooling cooling;

        #region Constructors
        /// <summary>
        /// Value-only constructor; the status stays whatever value was given.
        /// </summary>
        public CoolingStatusProperty(byte current)
            : base("CoolingStatus", current, true)
        {
        }

        /// <summary>
        /// The byte range and step go to the base; the device read below replaces the default.
        /// </summary>
        public CoolingStatusProperty(byte minVal, byte maxVal, byte defaultVal, byte stepSize, DXMBaseControl baseCtrl)
            : base("CoolingStatus" , minVal, maxVal, defaultVal, stepSize)
        {
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                cooling = baseCtrl.dxmCoolingControl;

                if (cooling != null)
                {
                    try
                    {
                        // The status is read only here, so later changes on the device show up
                        // only in a newly built instance.
                        byte value = cooling.CcdCoolingStatus;
                        base.Current = value;
                        Logger.Write("CoolingStatusProperty", "GetCoolingStatus " + value.ToString(), Logger.TYPE_INFO);
                    }
                    catch (NotImplementedException nie)
                    {
                        base.NotImplemented = true;
                        Logger.Write("CoolingStatusProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("CoolingStatusProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                // Registered with the control even when no cooling interface exists.
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        /// <summary>
        /// Each read returns the cached status and logs it at info level.
        /// </summary>
        public override byte Current
        {
            get
            {
                byte value = base.Current;
                Logger.Write("CoolingStatusProperty", "GetCoolingStatus " + value.ToString(), Logger.TYPE_INFO);
                return value;
            }
        }
    }
    #endregion

    #region SlowScan
    /// <summary>
    /// Enum-ranged slow-scan setting written to IDXMCooling.SlowScan; a successful change also
    /// pulls readout time, pixel clock and exposure from the device into the control's properties.
    /// </summary>
    [Serializable()]
    public class SlowScanProperty : KVL_Enum
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMDevice2 device;

        [NonSerialized()]
        IDXMCooling cooling;

        #region Constructors
        /// <summary>
        /// Value-only constructor with no control or interfaces.
        /// </summary>
        public SlowScanProperty(byte current)
            : base("SlowScan", current, true)
        { }

        /// <summary>
        /// The allowed values come from the range Type; the setting is then read from the cooling
        /// interface.
        /// </summary>
        public SlowScanProperty(Type range, byte defaultVal, DXMBaseControl baseCtrl)
            : base("SlowScan", range, defaultVal)
        {
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                cooling = baseCtrl.dxmCoolingControl;

                if (cooling != null)
                {
                    try
                    {
                        // A successful read replaces the default and is logged at info level.
                        byte value = cooling.SlowScan;
                        base.Current = value;
                        Logger.Write("SlowScanProperty", "GetSlowScan " + value.ToString(), Logger.TYPE_INFO);
                    }
                    catch (NotImplementedException nie)
                    {
                        base.NotImplemented = true;
                        Logger.Write("SlowScanProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("SlowScanProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                // Registered whether or not the cooling interface exists or the read succeeded.
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        public override byte Current
        {
            // Returns the cached value and writes an info log line on each read.
            get
            {
                byte value = base.Current;
                Logger.Write("SlowScanProperty", "GetCoolingMode " + value.ToString(), Logger.TYPE_INFO);
                return value;
            }
            set
            {
                // A NotImplemented property ignores assignments.
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    byte oldVal = base.Current;
                    base.Current = value;

                    // Unlike the cooling-mode setter, the cooling interface is not fetched from
                    // the control again here; the one found at construction is used.
                    if (cooling != null)
                    {
                        try
                        {
                            cooling.SlowScan = value;
                            Logger.Write("SlowScanProperty", "SetSlowScan " + value.ToString(), Logger.TYPE_INFO);
                            // The refresh runs inside the same try, so an exception from a
                            // dependent property lands in the handlers below. An ArgumentException
                            // from one of them is rethrown under this property's name.
                            UpdateDependentProperties();
                        }
                        catch (Exception ex)
                        {
                            // NotImplementedException marks this property and is swallowed, even
                            // when the dependent refresh raised it.
                            if (ex is NotImplementedException)
                            {
                                base.NotImplemented = true;

                                Logger.Write("CoolingModeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                            }
                            // Range errors become ArgumentException carrying this property's name
                            // and value, with the device error as inner exception.
                            if (ex is ArgumentException)
                            {
                                Logger.Write("CoolingModeProperty", base.Name + ": " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(base.Name + ": " + value.ToString(), ex);
                            }
                            // Any other exception is logged as an error and rethrown unchanged.
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("SlowScanProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the device's readout time, pixel clock and exposure into the control's matching
        /// properties, in that order. Each is skipped when the control lacks it, and a throw stops
        /// the remaining copies.
        /// </summary>
        private void UpdateDependentProperties()
        {
            if (baseCtrl.ReadoutTime != null)
            {
                baseCtrl.ReadoutTime.Current = device.ReadoutTime;
            }
            if (baseCtrl.PixelClock != null)
            {
                baseCtrl.PixelClock.Current = device.PixelClock;
            }
            if (baseCtrl.Exposure != null)
            {
                baseCtrl.Exposure.Current = device.Exposure;
            }
        }

    }
    #endregion

    #region SignatureMode
    /// <summary>
    /// Signature-mode byte written to IDXMSignature. A change between NoText/Text and the other
    /// modes alters the frame layout, so the link is dropped and the image size and readout area
    /// are refreshed.
    /// </summary>
    [Serializable()]
    public class SignatureModeProperty : KVL_Byte
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMDevice2 device;

        [NonSerialized()]
        IDXMSignature signDevice;

        #region Constructors
        /// <summary>
        /// Value-only constructor; no signature interface, so only the cache changes.
        /// </summary>
        public SignatureModeProperty(byte current)
            : base("SignatureMode", current, true)
        { }

        /// <summary>
        /// The step size is fixed at 1, so every byte between min and max can be chosen.
        /// </summary>
        public SignatureModeProperty(byte minVal, byte maxVal, byte defaultVal, DXMBaseControl baseCtrl)
            : base("SignatureMode", minVal, maxVal, defaultVal, 1)
        {
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                // Both interfaces are kept: signDevice for the mode itself, and device for reading
                // image size and readout area after a change.
                signDevice = baseCtrl.dxm2SignatureControl;

                if (signDevice != null)
                {
                    try
                    {
                        // A successful read replaces the default and is logged at info level.
                        byte value = signDevice.SignatureMode;
                        base.Current = value;
                        Logger.Write("SignatureModeProperty", "GetSignatureMode " + value.ToString(), Logger.TYPE_INFO);

                    }
                    catch (NotImplementedException nie)
                    {
                        base.NotImplemented = true;
                        Logger.Write("SignatureModeProperty", nie.TargetSite.ToString() + ": " + nie.Message + " \n" + nie.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        base.Enabled = false;
                        Logger.Write("SignatureModeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                    }
                }
                // Registered with the control whether or not a signature interface exists.
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        public override byte Current
        {
            // Each read of Current logs the cached mode at info level.
            get
            {
                byte value = base.Current;
                Logger.Write("SignatureModeProperty", "GetSignatureMode " + value.ToString(), Logger.TYPE_INFO);
                return value;
            }
            set
            {
                // Assignments are ignored once NotImplemented is set.
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    // The previous mode is captured before the cache is overwritten, because the
                    // size-change decision below compares old and new.
                    byte oldVal = base.Current;
                    base.Current = value;

                    if (signDevice != null)
                    {
                        // Declared outside the try so the finally block can see whether Unlink
                        // succeeded.
                        bool linkState = false;
                        try
                        {
                            // NoText and Text form one group. Going from NoText to Text gives true
                            // and true, so nothing changes and there is no unlink; going from Text
                            // to any other mode gives true and false, so resDataChanges is true.
                            bool oldExtraResData = ((oldVal == (byte)DXMEnums.SignatureMode.NoText) || (oldVal == (byte)DXMEnums.SignatureMode.Text));
                            bool newExtraResData = ((value == (byte)DXMEnums.SignatureMode.NoText) || (value == (byte)DXMEnums.SignatureMode.Text));
                            bool resDataChanges = (oldExtraResData != newExtraResData);

                            // The video link is dropped before the mode is written because the
                            // frame size may change underneath it. linkState stays false when the
                            // group does not change or when there is no link control.
                            if (resDataChanges && (baseCtrl.dynLinkControl != null))
                            {
                                //extra data -> diffrent imagesize
                                linkState = baseCtrl.dynLinkControl.Unlink();
                            }
                            // If this write throws, the size refresh is skipped, but a link taken
                            // down above is still restored.
                            signDevice.SignatureMode = value;
                            Logger.Write("SignatureModeProperty", "SetSignatureMode " + value.ToString(), Logger.TYPE_INFO);

                            // The refresh runs only when the link was actually taken down, and
                            // before the finally block relinks, so the new sizes are in place
                            // before the link comes back.
                            if (linkState)
                            {
                                if (baseCtrl.ImageSize != null)
                                {
                                    // The image size is read from the main device interface after
                                    // the mode change and pushed through the control's ImageSize
                                    // property.
                                    baseCtrl.ImageSize.Current = device.ImageSize;
                                }
                                if (baseCtrl.ReadoutArea != null)
                                {
                                    // The readout area is refreshed the same way and is skipped
                                    // when the control lacks the property.
                                    baseCtrl.ReadoutArea.Current = device.ReadoutArea;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // NotImplementedException marks the property and is swallowed after
                            // logging.
                            if (ex is NotImplementedException)
                            {
                                base.NotImplemented = true;
                                Logger.Write("SignatureModeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                            }
                            // Rejected modes, or an ArgumentException from the size refresh, are
                            // rethrown with this property's name and value.
                            if (ex is ArgumentException)
                            {
                                Logger.Write("SignatureModeProperty", base.Name + ": " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(base.Name + ": " + value.ToString(), ex);
                            }
                            // Other failures are logged as errors and rethrown once the finally
                            // block has run.
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("SignatureModeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                        finally
                        {
                            // The link is restored only if Unlink reported success, so a link
                            // that was never taken down is not linked twice; it also comes back
                            // when the write or the refresh throws.
                            if (linkState && (baseCtrl.dynLinkControl != null))
                            {
                                baseCtrl.dynLinkControl.Link();
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region SignatureDataDateTime
    /// <summary>
    /// Boolean switch written to IDXMSignature.SignatureDataDateTime as an integer. The device is
    /// never read, so the cached value starts at the given default.
    /// </summary>
    [Serializable()]
    public class SignatureDataDateTimeProperty : KVL_Bool
    {
        [NonSerialized()]
        DXMBaseControl baseCtrl;

        [NonSerialized()]
        IDXMSignature signDevice;
 

        #region Constructors
        /// <summary>
        /// Value-only constructor with no control or signature interface.
        /// </summary>
        public SignatureDataDateTimeProperty(bool current)
            : base("SignatureDataDateTime", current, true)
        { }

        /// <summary>
        /// No device read is made, so NotImplemented and Enabled stay at the base's initial state
        /// until a write fails.
        /// </summary>
        public SignatureDataDateTimeProperty(bool defaultVal, DXMBaseControl baseCtrl)
            : base("SignatureDataDateTime", defaultVal)
        {
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                signDevice = baseCtrl.dxm2SignatureControl;
                // Registration happens even when the control offers no signature interface.
                baseCtrl.propList.Add(this);
            }
        }
        #endregion Constructors

        public override bool Current
        {
            set
            {
                // Once a write has reported NotImplementedException, later assignments are
                // ignored.
                if (base.NotImplemented)
                {
                    return;
                }

                if (!base.Equals(value))
                {
                    base.Current = value;

                    // Without a signature interface the new value only updates the cache.
                    if (signDevice != null)
                    {
                        try
                        {
                            // Convert.ToInt32 maps true to 1 and false to 0 before the value is
                            // passed to the device.
                            signDevice.SignatureDataDateTime = Convert.ToInt32(value);
                            Logger.Write("SignatureDataDateTimeProperty", "SetSignatureDataDateTime " + value.ToString(), Logger.TYPE_INFO);
                        }
                        catch (Exception ex)
                        {
                            // NotImplementedException marks the property and is swallowed after a
                            // warning.
                            if (ex is NotImplementedException)
                            {
                                base.NotImplemented = true;
                                Logger.Write("SignatureDataDateTimeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, de.belderio.VideoLibrary.Common.Logger.TYPE_WARNING);
                            }
                            // Rejected values are rethrown as ArgumentException naming the
                            // property, with the device error as inner exception.
                            if (ex is ArgumentException)
                            {
                                Logger.Write("SignatureDataDateTimeProperty", base.Name + ": " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(base.Name + ": " + value.ToString(), ex);
                            }
                            // Any other exception is logged at error level and rethrown with its
                            // original stack trace.
                            if (!(ex is NotImplementedException))
                            {
                                Logger.Write("SignatureDataDateTimeProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_ERROR);
                                throw;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
}
