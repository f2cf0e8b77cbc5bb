/*
 * Wraps one camera, reached through a filter object, and exposes its settings as typed property
 * objects that callers read and write through Current. The constructor looks up the camera
 * interfaces and then builds every property in FillDeviceProperties, with limits and defaults
 * chosen from the device name and the function-model version. It then starts a one-second timer
 * whose Request callback copies automatically changing values from the device into the properties
 * that have subscribers. SaveProfile and LoadProfile move property values to and from files
 * through one lazily created ProfileFormatter, and Shutdown stops the timer. The property objects,
 * the capability flags and the device interfaces are shared state used by all of these paths.
 */
using System;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Helpers;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Each public accessor returns the stored property object itself. Callers, Request and
    /// LoadProfile therefore all work on the same instances, and a value written by one of them is
    /// seen by the others.
    /// </summary>
    public class DXMBaseControl
    {
        /// <summary>
        /// The filter given to the constructor. It is cast to IDynLink here, and to DXMFilter to
        /// locate the camera object.
        /// </summary>
        public  object          filter;
        /// <summary>
        /// These camera interfaces all come from the one object that FindObject returns, through
        /// 'as' casts, so each is null when that object does not implement it. Request skips all
        /// polling when dxm2Control is null.
        /// </summary>
        public  IDXMDevice2     dxm2Control;
        public  IGufi           gufiControl;
        /// <summary>
        /// Cast from the filter rather than from the camera object, and null when the filter does
        /// not implement IDynLink.
        /// </summary>
        public  IDynLink        dynLinkControl;
        public  IDXMSignature   dxm2SignatureControl;
        public  IDXMCooling     dxmCoolingControl;

        /// <summary>
        /// Timer state. Request runs on each tick and sets timerAutoResetEvent when it finishes,
        /// and Shutdown disposes stateTimer.
        /// </summary>
        private TimerCallback       timerDelegate;
        private Timer               stateTimer;
        private AutoResetEvent      timerAutoResetEvent;

        /// <summary>
        /// These exist only when the device name marks a cooling camera and are set to null
        /// otherwise. Request reads m_coolingStatus without a null check, relying on
        /// isCoolingCamera.
        /// </summary>
        private CoolingModeProperty                 m_coolingMode;
        private CoolingStatusProperty               m_coolingStatus;
        private SlowScanProperty                    m_slowScan;

        /// <summary>
        /// Built only for signing cameras and null otherwise. Because a failure while building them
        /// is only logged, some of them can also be left null on a signing camera.
        /// </summary>
        private SignatureModeProperty               m_signatureMode;
        private SignatureDataDateTimeProperty       m_signatureDataDateTime;
        private SignatureDataTextProperty           m_signatureDataText;
        private SignatureDataTimeoutProperty        m_signatureDataTimeout;
        private SignaturePublicKeyProperty          m_signaturePublicKey;

        /// <summary>
        /// The remaining properties are built in FillDeviceProperties. Each array field holds one
        /// slot per value of the matching DXMEnums index type, and LoadProfile and the indexed
        /// accessors address the slots by that index.
        /// </summary>
        private DeviceNameProperty                  m_deviceName;
        private SerialNumberProperty                m_serialNumber;
        private FunctionModelIDProperty             m_fumoID;
        private FunctionModelVersionProperty        m_fumoVersion;
        private RevisionProperty                    m_revision;		
        private SoftwareVersionProperty             m_softwareVersion;
        private FirmwareVersionProperty             m_firmwareVersion;
        private HardwareVersionProperty             m_hardwareVersion;
        private PingProperty                        m_ping;
        private RestartProperty                     m_restart;
        private OutputEnableProperty                m_outputEnable;
        private LoadSettingsProperty                m_loadSettings;
        private SaveSettingsProperty                m_saveSettings;
        private StartupSettingsProperty             m_startupSettings;
        private ShowMeasureFrameProperty            m_showMeasureFrame;
        private MeasureFrameColorProperty           m_measureFrameColor;
        private MeasureWindowProperty[]             m_measureWindow;
        private MeasureValuesProperty[]             m_measureValues;
        private AETProperty                         m_aet;
        private AGCProperty                         m_agc;
        private AutomaticLevelProperty              m_autoLevel;
        private GainProperty                        m_gain;
        private ExposureModeProperty                m_exposureMode;
        private ExposureProperty                    m_exposure;
        private ExposureSequenceModeProperty        m_exposureSequenceMode;
        /// <summary>
        /// Always exactly 32 entries, indexes 0 to 31.
        /// </summary>
        private ExposureSequenceListProperty[]      m_exposureSequenceList;
        private TriggerProperty                     m_trigger;
        private TriggerTimerProperty                m_triggerTimer;
        private ReadoutTimeProperty                 m_readoutTime;
        private PixelClockProperty                  m_pixelClock;
        private BinningProperty                     m_binning;
        private ColorCodingProperty                 m_colorCoding;
        private ImageSizeProperty                   m_imageSize;
        private TimeBetweenFramesProperty           m_tbf;
        /// <summary>
        /// The length of this array and the meaning of each index depend on the function-model
        /// version: the V15 index set is used below major version 2, the V20 set from 2.0 on.
        /// </summary>
        private ReadoutAreaDomainProperty[]         m_readoutAreaDomain;
        private ReadoutAreaProperty                 m_readoutArea;
        private FrameMaskProperty                   m_frameMask;
        private PacketSizeProperty                  m_packetSize;
        private AutoWhitesetProperty                m_autoWhiteset;
        private ColorBalanceProperty                m_colorBalance;
        private ColorSaturationProperty             m_colorSaturation;
        private LightSourceProperty                 m_lightSource;
        private GammaIndexProperty                  m_gammaIndex;
        private BrightnessProperty                  m_brightness;
        private ContrastProperty                    m_contrast;
        private SharpnessProperty                   m_sharpness;
        private LineGeneratorShowProperty[]         m_lgShow;
        private LineGeneratorPositionProperty[]     m_lgPosition;
        private LineGeneratorStyleProperty[]        m_lgStyle;
        private LineGeneratorSizeProperty           m_lgSize;
        private IOModeProperty                      m_ioMode;
        private IOPortProperty                      m_ioPort;
        private ExtSerialPortBaudrateProperty       m_extSerialBaudrate;
        private ExtSerialDataProperty               m_extSerialData;
        private PatternGeneratorProperty            m_patternGenerator;
        private BITStatusProperty                   m_bitStatus;
        private TemperatureStatusProperty[]         m_temperatureStatus;

        /// <summary>
        /// Created on the first SaveProfile or LoadProfile call and then reused by both. Its
        /// FileName is overwritten before every save and every load.
        /// </summary>
        private ProfileFormatter    profileFormatter = null;
        /// <summary>
        /// Device name read from the camera. The capability flags and many of the ranges and
        /// defaults below are derived from substrings of it.
        /// </summary>
        private string              devName;
        /// <summary>
        /// Exposure-time helpers built in the constructor after FillDeviceProperties, because they
        /// need devName and the PixelClock and ReadoutTime values.
        /// </summary>
        private DXMExposureTimeLinProperty			dxmExpTimeLinProp;
        private DXMExposureTimeLinExponControl		dxmExpTimeLinExponCtrl;
        private DXMExposureTimeExponControl			dxmExpTimeExponCtrl;
        /// <summary>
        /// Capability flags set in FillDeviceProperties from devName and exposed read-only by the
        /// Is… properties at the end of the class.
        /// </summary>
        private bool                                isDXCamera = false;
        private bool                                isColorCamera = false;
        private bool                                useOnlyYUVCodec = false;
        /// <summary>
        /// The signing and cooling flags are only assigned when devName is longer than seven
        /// characters. For shorter names they keep their previous values, which are false on the
        /// first call.
        /// </summary>
        private bool                                isSigningCamera = false;
        private bool                                isCoolingCamera = false;

        /// <summary>
        /// The list SaveProfile passes to the formatter. This class never adds to it, so a saved
        /// profile contains only what has been placed in it from elsewhere.
        /// </summary>
        public List<KVL_BaseProperty>                 propList = new List<KVL_BaseProperty>();

        // Constructor...
        public DXMBaseControl(object filter, bool useOnlyYUVCodec)
        {
            // Stored before FillDeviceProperties runs, because that method reads it to choose
            // between the YUV-only and the RGB24 colour-codec tables for colour cameras.
            this.useOnlyYUVCodec = useOnlyYUVCodec;

            this.filter = filter;
            dynLinkControl = filter as IDynLink;

            // The filter must be a DXMFilter. For any other type the 'as' cast yields null, and
            // the FindObject call throws a NullReferenceException before any property is built.
            Object obj;
            (filter as DXMFilter).FindObject("Camera", out obj);
            // A missing interface leaves its field null instead of failing here. Only dxm2Control
            // and dxmCoolingControl are checked later, in Request.
            dxm2Control = (obj as IDXMDevice2);
            dxm2SignatureControl = (obj as IDXMSignature);
            dxmCoolingControl = (obj as IDXMCooling);

            // Must run before the helpers below, since it sets devName and creates PixelClock and
            // ReadoutTime. An exception from it leaves the constructor, and no timer is started.
            FillDeviceProperties();

            dxmExpTimeLinProp = new DXMExposureTimeLinProperty(this);
            dxmExpTimeLinExponCtrl = new DXMExposureTimeLinExponControl(this.devName);
            // PixelClock.Current and ReadoutTime.Current are read once here, at construction time.
            dxmExpTimeExponCtrl = new DXMExposureTimeExponControl(this.PixelClock.Current, this.ReadoutTime.Current);

            // Passed to the timer as its state. Request casts its argument back to AutoResetEvent
            // and sets it at the end of every tick.
            timerAutoResetEvent = new AutoResetEvent(false);

            timerDelegate = new TimerCallback(this.Request);
            // Started last, so the first tick, which fires at once with a due time of 0, finds
            // every property already built. Ticks then repeat every 1000 ms on thread-pool
            // threads. System.Threading.Timer does not wait for the previous callback, so a tick
            // that takes longer than a second can overlap the next one.
            stateTimer = new Timer(timerDelegate, timerAutoResetEvent, 0, 1000);     // timerAutoResetEvent auslesen
        }

        /// <summary>
        /// Stops polling and waits up to two seconds for running callbacks.
        /// Timer.Dispose(WaitHandle) signals the given handle once all queued callbacks have
        /// completed, and WaitAll returns false on timeout instead of throwing.
        /// </summary>
        public void Shutdown()
        {
            if (this.stateTimer != null)
            {
                WaitHandle[] waitHandles = new WaitHandle[] {
                new AutoResetEvent(false)
                };
                stateTimer.Dispose(waitHandles[0]);
                // The result of the wait is ignored, so after 2000 ms Shutdown returns even if a
                // Request call is still running.
                WaitHandle.WaitAll(waitHandles, 2000, false);
            }
        }

        /// <summary>
        /// Order matters: identity is read first because every later branch depends on devName and
        /// the function-model version. A failure while reading identity or building the main
        /// property block is logged and rethrown; one in the signing block is only logged.
        /// </summary>
        public void FillDeviceProperties()
        {
            // Declared outside the try so the code after it can read the version. The catch always
            // rethrows, so the variable is assigned on every path that reaches that code.
            KVersion fumoVersion;
            try
            {
                // Gufi
                this.m_deviceName          = new DeviceNameProperty(this);
                this.m_serialNumber        = new SerialNumberProperty(this);
                this.m_fumoID              = new FunctionModelIDProperty(this);
                this.m_fumoVersion         = new FunctionModelVersionProperty(this);
                // Every later decision in this method reads these two locals. The properties are
                // not queried again for the name or the version.
                devName = this.DeviceName.Current;
                fumoVersion = this.FunctionModelVersion.Current;
            }
            catch (System.Exception ex)
            {
                // Logs only ex.Message, unlike the main block below, which also logs the target
                // site and the stack trace. The bare throw keeps the original stack for the
                // caller.
                Logger.Write("DXMBaseControl", "Error in Gufi-Device Function: " + ex.Message, Logger.TYPE_ERROR);
                throw;
            }

            // These are case-sensitive substring tests. For example, a name containing "dx" in
            // lower case leaves isDXCamera false.
            if ((devName.Contains("DX")))
            {
                isDXCamera = true;
            }
            else
            {
                isDXCamera = false;
            }
            // Either substring marks a colour camera. "40" counts anywhere in the name, even
            // inside a longer number such as "1400", while "c100" counts only in lower case, so
            // "C100" does not.
            if ((devName.Contains("40")) || (devName.Contains("c100")))
            {
                isColorCamera = true;
            }
            else
            {
                isColorCamera = false;
            }
            // Only the first seven characters are searched, starting at index 2, so the first two
            // characters never count. For "XYSC12345" the prefix is "XYSC123", with S at 2 and C
            // at 3, so both flags are set. For "SC123456" neither letter is found from index 2 on,
            // so both flags are false.
            if (devName.Length > 7)
            {
                if (devName.Substring(0, 7).IndexOf('S', 2) != -1)
                {
                    isSigningCamera = true;
                }
                else
                {
                    isSigningCamera = false;
                }
                if (devName.Substring(0, 7).IndexOf('C', 2) != -1)
                {
                    isCoolingCamera = true;
                }
                else
                {
                    isCoolingCamera = false;
                }
            }

            try
            {
                // Everything from here to the line-generator size is built in order inside one
                // try, and later steps read earlier results. For example, the readout area is
                // derived from m_readoutAreaDomain, and the measure windows from the readout area.
                this.m_revision            = new RevisionProperty(this);
                this.m_softwareVersion     = new SoftwareVersionProperty(this);
                this.m_firmwareVersion     = new FirmwareVersionProperty(this);
                this.m_hardwareVersion     = new HardwareVersionProperty(this);

                this.m_ping                = new PingProperty(this);
                // These properties start from fixed defaults: false for restart and output enable,
                // Default for load and save settings, and User1 as the startup setting.
                this.m_restart             = new RestartProperty(false, this);
                this.m_outputEnable        = new OutputEnableProperty(false, this);
                this.m_loadSettings        = new LoadSettingsProperty(typeof(DXMEnums.LoadSaveSettings), Convert.ToByte(DXMEnums.LoadSaveSettings.Default), this);
                this.m_saveSettings        = new SaveSettingsProperty(typeof(DXMEnums.LoadSaveSettings), Convert.ToByte(DXMEnums.LoadSaveSettings.Default), this);
                this.m_startupSettings     = new StartupSettingsProperty(typeof(DXMEnums.StartupSettings), Convert.ToByte(DXMEnums.StartupSettings.User1), this);

                // This is a case-sensitive "FW" test, unlike the lower-cased "fw" test used
                // further down for the readout-area trim.
                if ((devName.Contains("FW")))
                {
                    if (isColorCamera)
                    {
                        // Codec tables by function-model version: a major of at least 2 with a
                        // minor above 0, for example 2.1, 2.5 or 3.1, selects the V21 tables, and
                        // exactly 2.0 selects the V20 tables. The YUV-only flag from the
                        // constructor swaps the RGB24-default table for the YUV422-only one.
                        if ((fumoVersion.major >= 2) && (fumoVersion.minor > 0))
                        {
                            if (useOnlyYUVCodec)
                            {
                                this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecColorOnlyYUV21), Convert.ToByte(DXMEnums.ColorCodecColorOnlyYUV21.YUV422), this);
                            }
                            else
                            {
                                this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecColor21), Convert.ToByte(DXMEnums.ColorCodecColor21.RGB24), this);
                            }
                        }
                        // This is checked separately, not with else, but the two conditions cannot
                        // both hold, since one needs a minor above 0 and the other a minor of
                        // exactly 0.
                        if ((fumoVersion.major == 2) && (fumoVersion.minor == 0))
                        {
                            if (useOnlyYUVCodec)
                            {
                                this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecColorOnlyYUV20), Convert.ToByte(DXMEnums.ColorCodecColorOnlyYUV20.YUV422), this);
                            }
                            else
                            {
                                this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecColor20), Convert.ToByte(DXMEnums.ColorCodecColor20.RGB24), this);
                            }
                        }
                    }
                    else
                    {
                        // Mono cameras with "FW" in the name use ColorCodecMonoFW with Y12 as the
                        // default, whatever their version.
                        this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecMonoFW), Convert.ToByte(DXMEnums.ColorCodecMonoFW.Y12), this);
                    }
                }
                else
                {
                    if (isColorCamera)
                    {
                        // For colour cameras without "FW", any major version below 2 uses
                        // ColorCodecColor15. From 2.0 on, the YUV-only flag chooses between the
                        // YUV422-only table and the RGB24 table of the 21 set, for example version
                        // 2.0 with the flag off gives ColorCodecColor21.
                        if (fumoVersion.major < 2)
                        {
                            this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecColor15), Convert.ToByte(DXMEnums.ColorCodecColor15.RGB24), this);
                        }
                        else if (useOnlyYUVCodec)
                        {
                            this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecColorOnlyYUV21), Convert.ToByte(DXMEnums.ColorCodecColorOnlyYUV21.YUV422), this);
                        }
                        else
                        {
                            this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecColor21), Convert.ToByte(DXMEnums.ColorCodecColor21.RGB24), this);
                        }
                    }
                    else
                    {
                        // Mono cameras without "FW" use ColorCodecMono, again with Y12 as the
                        // default.
                        this.m_colorCoding = new ColorCodingProperty(typeof(DXMEnums.ColorCodecMono), Convert.ToByte(DXMEnums.ColorCodecMono.Y12), this);
                    }
                }
                this.m_imageSize = new ImageSizeProperty(this);
                this.m_tbf = new TimeBetweenFramesProperty(this);
                this.m_showMeasureFrame = new ShowMeasureFrameProperty(false, this);
                // Colour cameras get the ColorsCol palette and mono cameras ColorsMono, both
                // defaulting to Black. The same colour/mono split recurs for the pattern generator
                // and for the line styles.
                if (isColorCamera)
                {
                    this.m_measureFrameColor = new MeasureFrameColorProperty(typeof(DXMEnums.ColorsCol), Convert.ToByte(DXMEnums.ColorsCol.Black), this);
                }
                else
                {
                    this.m_measureFrameColor = new MeasureFrameColorProperty(typeof(DXMEnums.ColorsMono), Convert.ToByte(DXMEnums.ColorsMono.Black), this);
                }
                // The array is sized by MeasureValueIndex.count, but only the W0pc, W1pc and
                // FullPic slots are filled, and Request polls exactly those three.
                this.m_measureValues = new MeasureValuesProperty[(int)DXMEnums.MeasureValueIndex.count];
                this.m_measureValues[(int)DXMEnums.MeasureValueIndex.W0pc]    = new MeasureValuesProperty((int)DXMEnums.MeasureValueIndex.W0pc   , this);
                this.m_measureValues[(int)DXMEnums.MeasureValueIndex.W1pc]    = new MeasureValuesProperty((int)DXMEnums.MeasureValueIndex.W1pc   , this);
                this.m_measureValues[(int)DXMEnums.MeasureValueIndex.FullPic] = new MeasureValuesProperty((int)DXMEnums.MeasureValueIndex.FullPic, this);
                // Passes 96, 4 × 1023 = 4092 and 4 × 1008 = 4032, all of them multiples of the
                // final argument, 4.
                this.m_packetSize = new PacketSizeProperty((ushort)96, (ushort)(4 * 1023), (ushort)(4 * 1008), 4, this);
                this.m_gain = new GainProperty((ushort)0, (ushort)511, 0, 1, this);
                this.m_autoLevel = new AutomaticLevelProperty(0, 255, 0, 1, this);
                // AGC starts enabled, as does AET below. Request therefore begins refreshing gain
                // and exposure from the device as soon as handlers subscribe.
                this.m_agc = new AGCProperty(true, this);

                // Exposure limits are a base unit plus a counter. The minimum and the step are one
                // pixel-clock unit each, and the maximum is a counter on the Base_1s unit.
                KExposureTime minExpTime = new KExposureTime();
                minExpTime.exBase = Convert.ToByte(DXMEnums.ExposureBase.Base_PixelClock);
                minExpTime.exCounter = 1;
                KExposureTime maxExpTime = new KExposureTime();
                maxExpTime.exBase = Convert.ToByte(DXMEnums.ExposureBase.Base_1s);
                // The maximum counter depends on the version. Version 1.5 gives 8191, version 1.0
                // gives 70000, and version 2.0 and later give 2097151.
                if ((fumoVersion.major < 2) && (fumoVersion.minor >= 5))
                {
                    maxExpTime.exCounter = 8191;
                }
                else if ((fumoVersion.major == 1) && (fumoVersion.minor == 0))
                {
                    maxExpTime.exCounter = 70000;
                }
                else
                {
                    maxExpTime.exCounter = 2097151;
                }
                KExposureTime expTimeStep = new KExposureTime();
                expTimeStep.exBase = Convert.ToByte(DXMEnums.ExposureBase.Base_PixelClock);
                expTimeStep.exCounter = 1;
                this.m_exposure = new ExposureProperty(minExpTime, maxExpTime, expTimeStep, this);
                this.m_aet      = new AETProperty(true, this);
                // The exposure mode defaults to FreeRunningParallel.
                this.m_exposureMode = new ExposureModeProperty(typeof(DXMEnums.ExpMode), Convert.ToByte(DXMEnums.ExpMode.FreeRunningParallel), this);
                // The sequence-mode range is 0 to 32, with one list entry per step of the sequence.
                this.m_exposureSequenceMode = new ExposureSequenceModeProperty((byte)0, (byte)32, (byte)0, this);
                this.m_exposureSequenceList = new ExposureSequenceListProperty[32];
                for (int i = 0; i < this.m_exposureSequenceList.Length; i++)
                {
                    // Each entry gets its own index and the same minimum and maximum as the main
                    // exposure, with minExpTime passed once more as the last value.
                    this.m_exposureSequenceList[i] = new ExposureSequenceListProperty(i, minExpTime, maxExpTime, minExpTime, this);
                }

                this.m_trigger = new TriggerProperty(false, this);
                // The trigger starts disabled. The trigger timer is given 0, 1000, 1 and 1.
                this.m_triggerTimer = new TriggerTimerProperty((ushort)0, (ushort)1000, (ushort)1, (ushort)1, this);

                // Both of these are built here, before the constructor creates the exposure
                // helpers that read their Current values.
                this.m_readoutTime = new ReadoutTimeProperty(this);
                this.m_pixelClock = new PixelClockProperty(this);
                if (isColorCamera)
                {
                    // The 274 variant is recognised by "40" together with "-274" in the name. Its
                    // binning table is tested ahead of the version checks.
                    if (devName.Contains("40") && devName.Contains("-274"))
                    {
                        KBinningHV defaultBinning274 = new KBinningHV();
                        defaultBinning274.hBinning = Convert.ToByte(DXMEnums.BinningColor274.binning1x);
                        defaultBinning274.vBinning = Convert.ToByte(DXMEnums.BinningColor274.binning1x);
                        this.m_binning = new BinningProperty(typeof(DXMEnums.BinningColor274), defaultBinning274, this);
                    }
                    else if ((fumoVersion.major >= 2) && (fumoVersion.minor > 0))
                    {
                        // A major version of at least 2 with a minor above 0 uses BinningColorV21,
                        // and exactly 2.0 uses BinningColorV20. Both tables default to 1x binning
                        // horizontally and vertically.
                        KBinningHV defaultBinningV21 = new KBinningHV();
                        defaultBinningV21.hBinning = Convert.ToByte(DXMEnums.BinningColorV21.binning1x);
                        defaultBinningV21.vBinning = Convert.ToByte(DXMEnums.BinningColorV21.binning1x);
                        this.m_binning = new BinningProperty(typeof(DXMEnums.BinningColorV21), defaultBinningV21, this);
                    }
                    else if ((fumoVersion.major == 2) && (fumoVersion.minor == 0))
                    {
                        KBinningHV defaultBinningV20 = new KBinningHV();
                        defaultBinningV20.hBinning = Convert.ToByte(DXMEnums.BinningColorV20.binning1x);
                        defaultBinningV20.vBinning = Convert.ToByte(DXMEnums.BinningColorV20.binning1x);
                        this.m_binning = new BinningProperty(typeof(DXMEnums.BinningColorV20), defaultBinningV20, this);
                    }
                }
                else
                {
                    // Mono cameras use BinningMono for every version, also defaulting to 1x in
                    // both directions.
                    KBinningHV defaultBinningMono = new KBinningHV();
                    defaultBinningMono.hBinning = Convert.ToByte(DXMEnums.BinningMono.binning1x);
                    defaultBinningMono.vBinning = Convert.ToByte(DXMEnums.BinningMono.binning1x);
                    this.m_binning = new BinningProperty(typeof(DXMEnums.BinningMono), defaultBinningMono, this);
                }
                // Colour-balance limits: minimum 0 for each channel, maximum 127 and default 64,
                // passed in that order.
                KRgb balColMin = new KRgb();
                // The chained assignment gives all three channels the same value.
                balColMin.green = balColMin.red = balColMin.blue = 0;
                KRgb balColMax = new KRgb();
                balColMax.green = balColMax.red = balColMax.blue = 127;
                KRgb balColDef = new KRgb();
                balColDef.green = balColDef.red = balColDef.blue = 64;
                this.m_colorBalance = new ColorBalanceProperty(balColMin, balColMax, balColDef, this);
                // Automatic white set starts Off. Request polls colour balance only while white
                // set is enabled and set to Push.
                this.m_autoWhiteset = new AutoWhitesetProperty(typeof(DXMEnums.WhitesetMode), Convert.ToByte(DXMEnums.WhitesetMode.Off), this);
                this.m_colorSaturation = new ColorSaturationProperty(0, 255, 0, 1, this);
                this.m_lightSource = new LightSourceProperty(typeof(DXMEnums.LightSourceTypes), Convert.ToByte(DXMEnums.LightSourceTypes.Linear), this);
                // Gamma is the only signed range here, from -8 to 10. Contrast starts at 32
                // instead of 0.
                this.m_gammaIndex = new GammaIndexProperty((sbyte)(-8), (sbyte)10, 0, 1, this);
                this.m_brightness = new BrightnessProperty((ushort)0, (ushort)4095, (ushort)0, 1, this);
                this.m_contrast = new ContrastProperty((byte)32, (byte)255, (byte)32, 1, this);
                this.m_sharpness = new SharpnessProperty((byte)0, (byte)255, (byte)0, 1, this);
                this.m_ioMode = new IOModeProperty((byte)0, (byte)255, (byte)0, 1, this);
                this.m_ioPort = new IOPortProperty((byte)0, (byte)4, (byte)1, (byte)1, this);
                // The external serial port defaults to 115200 baud, and the serial data property
                // starts with a fixed text.
                this.m_extSerialBaudrate = new ExtSerialPortBaudrateProperty(typeof(DXMEnums.Baudrates), Convert.ToByte(DXMEnums.Baudrates.Baud115200), this);
                this.m_extSerialData = new ExtSerialDataProperty("Belderio opto-electronics", this);
                if (isColorCamera)
                {
                    this.m_patternGenerator = new PatternGeneratorProperty(typeof(DXMEnums.TestPatternsC), Convert.ToByte(DXMEnums.TestPatternsC.Off), this);
                }
                else
                {
                    this.m_patternGenerator = new PatternGeneratorProperty(typeof(DXMEnums.TestPatternsBW), Convert.ToByte(DXMEnums.TestPatternsBW.Off), this);
                }
                // BIT status and the two temperature entries get their values from the device.
                // LoadProfile skips them as read-only, and Request refreshes the temperatures.
                this.m_bitStatus = new BITStatusProperty(this);
                this.m_temperatureStatus = new TemperatureStatusProperty[(int)DXMEnums.TempSensor.count];
                this.m_temperatureStatus[(int)DXMEnums.TempSensor.internalReference] = new TemperatureStatusProperty((int)DXMEnums.TempSensor.internalReference, this);
                this.m_temperatureStatus[(int)DXMEnums.TempSensor.external] = new TemperatureStatusProperty((int)DXMEnums.TempSensor.external, this);

                // startFull and endFull become the outer bounds passed to both the readout area
                // and the frame mask.
                KPosition startFull = new KPosition();
                KPosition endFull = new KPosition();
                // Below major version 2 the domain array uses the V15 index set (current, max,
                // active). From 2.0 on it uses the V20 set (max, active, min).
                if (fumoVersion.major < 2)
                {
                    this.m_readoutAreaDomain = new ReadoutAreaDomainProperty[(int)DXMEnums.ReadoutAreaIndexV15.count];
                    this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.current] = new ReadoutAreaDomainProperty((int)DXMEnums.ReadoutAreaIndexV15.current, 1, this);
                    this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.max] = new ReadoutAreaDomainProperty((int)DXMEnums.ReadoutAreaIndexV15.max, 1, this);
                    this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.active] = new ReadoutAreaDomainProperty((int)DXMEnums.ReadoutAreaIndexV15.active, 1, this);
                    startFull = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.max].Current.start;
                    KPosition endMax = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.max].Current.end;
                    startFull = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.active].Current.start;
                    KPosition endActive = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.active].Current.end;
                    // The end corner is the larger of the max and active ends on each axis. For
                    // example, a max end of (1023, 767) and an active end of (1031, 775) give
                    // (1031, 775).
                    endFull.x = System.Math.Max(endMax.x, endActive.x);
                    endFull.y = System.Math.Max(endMax.y, endActive.y);
                }
                else
                {
                    this.m_readoutAreaDomain = new ReadoutAreaDomainProperty[(int)DXMEnums.ReadoutAreaIndexV20.count];
                    this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.max] = new ReadoutAreaDomainProperty((int)DXMEnums.ReadoutAreaIndexV20.max, 1, this);
                    this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.active] = new ReadoutAreaDomainProperty((int)DXMEnums.ReadoutAreaIndexV20.active, 1, this);
                    this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.min] = new ReadoutAreaDomainProperty((int)DXMEnums.ReadoutAreaIndexV20.min, 1, this);
                    startFull = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.max].Current.start;
                    // From 2.0 on, the bounds are simply the start and end of the max domain.
                    endFull = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.max].Current.end;
                }

                // The initial area is the active domain, except in the trimmed case below.
                KArea actualArea = new KArea();
                if (fumoVersion.major < 2)
                {
                    actualArea.start = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.active].Current.start;
                    actualArea.end = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV15.active].Current.end;
                }
                else if (((devName.ToLower().Contains("fw")) &&
                          (isColorCamera) &&
                          ((fumoVersion.major == 2) && (fumoVersion.minor <= 2))
                         )
                    )
                {
                    // FW colour cameras (here "fw" matches in any case) with version 2.0 to 2.2
                    // get the active area narrowed by 2 pixels on the left and right and by 4 at
                    // the bottom. For example, an active area of (0, 0)–(1295, 971) becomes (2,
                    // 0)–(1293, 967).
                    actualArea.start.x = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.active].Current.start.x + 2;
                    actualArea.start.y = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.active].Current.start.y;
                    actualArea.end.x = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.active].Current.end.x - 2;
                    actualArea.end.y = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.active].Current.end.y - 4;
                }
                else
                {
                    actualArea.start = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.active].Current.start;
                    actualArea.end = this.m_readoutAreaDomain[(int)DXMEnums.ReadoutAreaIndexV20.active].Current.end;
                }
                // The bounds, the initial area and a final argument of 4 go to the readout area,
                // and the frame mask below receives the same values.
                this.m_readoutArea = new ReadoutAreaProperty(startFull, endFull, actualArea, 4, this);
                // The condition is the same as for the trim above. Only for those cameras is the
                // area's Current replaced by its Default straight after construction.
                if (devName.ToLower().Contains("fw") && isColorCamera && ((fumoVersion.major == 2) && (fumoVersion.minor <= 2)))
                {
                    this.m_readoutArea.Current = this.m_readoutArea.Default;
                }
                this.m_frameMask = new FrameMaskProperty(startFull, endFull, actualArea, 4, this);

                // From here on, coordinates are relative to the readout area. The origin is (0,
                // 0), and the end is the Current area's end minus its start. With a readout area
                // of (2, 0)–(1293, 967) this gives (0, 0)–(1291, 967).
                startFull.x = 0;
                startFull.y = 0;
                endFull.x = this.m_readoutArea.Current.end.x - this.m_readoutArea.Current.start.x;
                endFull.y = this.m_readoutArea.Current.end.y - this.m_readoutArea.Current.start.y;
                actualArea.start = startFull;
                actualArea.end = endFull;
                // Both measure windows start out covering the whole relative area, with a final
                // argument of 1 instead of the 4 used for the readout area.
                this.m_measureWindow = new MeasureWindowProperty[(int)DXMEnums.MeasureWindowIndex.count];
                this.m_measureWindow[(int)DXMEnums.MeasureWindowIndex.S0] = new MeasureWindowProperty((int)DXMEnums.MeasureWindowIndex.S0, startFull, endFull, actualArea, 1, this);
                this.m_measureWindow[(int)DXMEnums.MeasureWindowIndex.S1] = new MeasureWindowProperty((int)DXMEnums.MeasureWindowIndex.S1, startFull, endFull, actualArea, 1, this);

                this.m_lgShow = new LineGeneratorShowProperty[(int)DXMEnums.LineIndex.count];
                this.m_lgShow[(int)DXMEnums.LineIndex.line0] = new LineGeneratorShowProperty((int)DXMEnums.LineIndex.line0, false, this);
                this.m_lgShow[(int)DXMEnums.LineIndex.line1] = new LineGeneratorShowProperty((int)DXMEnums.LineIndex.line1, false, this);
                this.m_lgPosition = new LineGeneratorPositionProperty[(int)DXMEnums.LineIndex.count];
                KPosition defaultPosition = new KPosition();
                // Integer division centres the default line position. For an end of (1291, 967) it
                // gives (645, 483), shared by both lines.
                defaultPosition.x = (startFull.x + endFull.x) / 2;
                defaultPosition.y = (startFull.y + endFull.y) / 2;
                this.m_lgPosition[(int)DXMEnums.LineIndex.line0] = new LineGeneratorPositionProperty((int)DXMEnums.LineIndex.line0, startFull, endFull, defaultPosition, this);
                this.m_lgPosition[(int)DXMEnums.LineIndex.line1] = new LineGeneratorPositionProperty((int)DXMEnums.LineIndex.line1, startFull, endFull, defaultPosition, this);
                this.m_lgStyle = new LineGeneratorStyleProperty[(int)DXMEnums.LineIndex.count];
                // Both lines get the Solid style and Black, with the colour enum following the
                // camera type.
                if (isColorCamera)
                {
                    KStyleLG defaultStyleCol = new KStyleLG();
                    defaultStyleCol.style = Convert.ToByte(DXMEnums.LineStyles.Solid);
                    defaultStyleCol.color = Convert.ToByte(DXMEnums.ColorsCol.Black);
                    this.m_lgStyle[(int)DXMEnums.LineIndex.line0] = new LineGeneratorStyleProperty((int)DXMEnums.LineIndex.line0, typeof(DXMEnums.LineStyles), typeof(DXMEnums.ColorsCol), defaultStyleCol, this);
                    this.m_lgStyle[(int)DXMEnums.LineIndex.line1] = new LineGeneratorStyleProperty((int)DXMEnums.LineIndex.line1, typeof(DXMEnums.LineStyles), typeof(DXMEnums.ColorsCol), defaultStyleCol, this);
                }
                else
                {
                    KStyleLG defaultStyleMono = new KStyleLG();
                    defaultStyleMono.style = Convert.ToByte(DXMEnums.LineStyles.Solid);
                    defaultStyleMono.color = Convert.ToByte(DXMEnums.ColorsMono.Black);
                    this.m_lgStyle[(int)DXMEnums.LineIndex.line0] = new LineGeneratorStyleProperty((int)DXMEnums.LineIndex.line0, typeof(DXMEnums.LineStyles), typeof(DXMEnums.ColorsMono), defaultStyleMono, this);
                    this.m_lgStyle[(int)DXMEnums.LineIndex.line1] = new LineGeneratorStyleProperty((int)DXMEnums.LineIndex.line1, typeof(DXMEnums.LineStyles), typeof(DXMEnums.ColorsMono), defaultStyleMono, this);
                }
                // Line size limits: length 0 to 255 in steps of 10, and width 0 to 3 in steps of
                // 1.
                KSizeLG minSize = new KSizeLG();
                minSize.length = 0;
                minSize.width = 0;
                KSizeLG maxSize = new KSizeLG();
                maxSize.length = 255;
                maxSize.width = 3;
                KSizeLG stepSize = new KSizeLG();
                stepSize.length = 10;
                stepSize.width = 1;
                this.m_lgSize = new LineGeneratorSizeProperty(minSize, maxSize, stepSize, this);

            }
            catch (System.Exception ex)
            {
                // Rethrown like a failure in the identity block, so no control is built with the
                // properties after the failing one left null.
                Logger.Write("DXMBaseControl", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                throw;
            }

            // The signing properties are optional. A failure is logged as a warning and swallowed,
            // so construction continues, with the properties after the failing one left null.
            if (isSigningCamera == true)
            {
                try
                {
                    this.m_signatureMode = new SignatureModeProperty((byte)0, (byte)2, (byte)1, this);
                    this.m_signatureDataTimeout = new SignatureDataTimeoutProperty(1u, 100000u, 10000u, this);
                    this.m_signatureDataDateTime = new SignatureDataDateTimeProperty(false, this);
                    this.m_signatureDataText = new SignatureDataTextProperty("", this);
                    this.m_signaturePublicKey = new SignaturePublicKeyProperty(this);
                }
                catch (System.Exception ex)
                {
                    Logger.Write("DXMBaseControl", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                }
            }
            else
            {
                // Nulled explicitly, so after this call the fields are null whatever they held
                // before.
                this.m_signatureMode = null;
                this.m_signatureDataTimeout = null;
                this.m_signatureDataDateTime = null;
                this.m_signatureDataText = null;
                this.m_signaturePublicKey = null;
            }

            // The cooling properties are built without a try, so a failure here propagates to the
            // caller. Once isCoolingCamera is true and this method has returned, m_coolingStatus
            // therefore exists, which Request relies on.
            if (isCoolingCamera == true)
            {
                this.m_coolingMode = new CoolingModeProperty(typeof(DXMEnums.CoolingMode), Convert.ToByte(DXMEnums.CoolingMode.Off), this);
                this.m_coolingStatus = new CoolingStatusProperty((byte)0, (byte)255, (byte)0, (byte)1, this);
                this.m_slowScan = new SlowScanProperty(typeof(DXMEnums.SlowScanMode), Convert.ToByte(DXMEnums.SlowScanMode.Off), this);
            }
            else
            {
                // Also nulled explicitly, as in the signing case.
                this.m_slowScan = null;
                this.m_coolingMode = null;
                this.m_coolingStatus = null;
            }
        }

        /// <summary>
        /// Timer callback that copies device-side automatic changes into the property objects. Gain
        /// and exposure are refreshed only while AGC or AET is on, and colour balance and the
        /// white-set mode only while white set is enabled and set to Push. An exception is logged
        /// and ends the tick early. The event in stateInfo is set on every path, including when no
        /// camera interface was found.
        /// </summary>
        private void Request(Object stateInfo)
        {
            AutoResetEvent autoEvent = (AutoResetEvent)stateInfo;

            if (this.dxm2Control != null)
            {
                try
                {
                    // The null checks cover missing properties. Because of short-circuit
                    // evaluation, the device's gain is read only when a handler has subscribed to
                    // the property.
                    if ((this.m_agc != null) && (this.m_gain != null) && (this.m_agc.Current == true) && this.m_gain.HasEventHandler())
                    {
                        // UpdateMode is raised only for this one assignment and lowered right
                        // after it, so the value read from dxm2Control.Gain is stored while
                        // UpdateMode is true.
                        this.m_gain.UpdateMode = true;
                        this.m_gain.Current = this.dxm2Control.Gain;
                        this.m_gain.UpdateMode = false;
                    }

                    if ((this.m_aet != null) && (this.m_exposure != null) && (this.m_aet.Current == true) && this.m_exposure.HasEventHandler())
                    {
                        this.m_exposure.UpdateMode = true;
                        this.m_exposure.Current = this.dxm2Control.Exposure;
                        this.m_exposure.UpdateMode = false;
                    }

                    // Both Enabled and the Push value are required. The two refreshes below are
                    // independent, and each has its own handler check.
                    if ((this.m_autoWhiteset != null) && (this.m_colorBalance != null) && (this.m_autoWhiteset.Enabled == true) && (this.m_autoWhiteset.Current == Convert.ToByte(DXMEnums.WhitesetMode.Push)))
                    {
                        if (this.m_colorBalance.HasEventHandler())
                        {
                            this.m_colorBalance.UpdateMode = true;
                            this.m_colorBalance.Current = this.dxm2Control.ColorBalanceRGB;
                            this.m_colorBalance.UpdateMode = false;
                        }

                        if (this.m_autoWhiteset.HasEventHandler())
                        {
                            this.m_autoWhiteset.UpdateMode = true;
                            // The white-set mode itself is read back from the device, so its
                            // current device value appears in the property.
                            this.m_autoWhiteset.Current = this.dxm2Control.AutoWhiteset;
                            this.m_autoWhiteset.UpdateMode = false;
                        }
                    }

                    // These index straight into m_measureValues and m_temperatureStatus, which
                    // construction always builds or else fails.
                    if ((this.m_measureValues[(int)DXMEnums.MeasureValueIndex.W0pc] != null) && this.m_measureValues[(int)DXMEnums.MeasureValueIndex.W0pc].HasEventHandler())
                    {
                        // Measure values and temperatures are assigned without raising UpdateMode,
                        // unlike the automatic settings above.
                        this.m_measureValues[(int)DXMEnums.MeasureValueIndex.W0pc].Current = this.dxm2Control.get_MeasureValues((int)DXMEnums.MeasureValueIndex.W0pc);
                    }

                    if ((this.m_measureValues[(int)DXMEnums.MeasureValueIndex.W1pc] != null) && this.m_measureValues[(int)DXMEnums.MeasureValueIndex.W1pc].HasEventHandler())
                    {
                        this.m_measureValues[(int)DXMEnums.MeasureValueIndex.W1pc].Current = this.dxm2Control.get_MeasureValues((int)DXMEnums.MeasureValueIndex.W1pc);
                    }

                    if ((this.m_measureValues[(int)DXMEnums.MeasureValueIndex.FullPic] != null) && this.m_measureValues[(int)DXMEnums.MeasureValueIndex.FullPic].HasEventHandler())
                    {
                        this.m_measureValues[(int)DXMEnums.MeasureValueIndex.FullPic].Current = this.dxm2Control.get_MeasureValues((int)DXMEnums.MeasureValueIndex.FullPic);
                    }

                    if ((this.m_temperatureStatus[(int)DXMEnums.TempSensor.internalReference] != null) && (this.m_temperatureStatus[(int)DXMEnums.TempSensor.internalReference].HasEventHandler()))
                    {
                        // If the reading is outside -128 to 127, Convert.ToSByte throws
                        // OverflowException. The catch below logs it, and the rest of this tick is
                        // skipped.
                        this.m_temperatureStatus[(int)DXMEnums.TempSensor.internalReference].Current = Convert.ToSByte(this.dxm2Control.get_TemperatureStatus((int)DXMEnums.TempSensor.internalReference));
                    }

                    if (this.m_temperatureStatus[(int)DXMEnums.TempSensor.external] != null && this.m_temperatureStatus[(int)DXMEnums.TempSensor.external].HasEventHandler())
                    {
                        this.m_temperatureStatus[(int)DXMEnums.TempSensor.external].Current = Convert.ToSByte(this.dxm2Control.get_TemperatureStatus((int)DXMEnums.TempSensor.external));
                    }

                    if (isCoolingCamera == true)
                    {
                        // The cooling interface is checked here because the constructor's 'as'
                        // cast may have left it null even on a cooling camera.
                        if ((this.m_coolingStatus.HasEventHandler()) && (dxmCoolingControl != null))
                        {
                            this.m_coolingStatus.Current = dxmCoolingControl.CcdCoolingStatus;
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    // Only the message is logged. Because the timer keeps running, a persistent
                    // failure is logged again about once a second.
                    Logger.Write("DXMBaseControl", "Error in DXMBaseControl.Request: " + ex.Message, Logger.TYPE_WARNING);
                }
            }

            // Set even when dxm2Control is null or an exception was caught.
            autoEvent.Set();
        }

        /// <summary>
        /// Hands propList and propNameList to ProfileFormatter.Save with FileName set to pathName,
        /// after making sure the target folder exists.
        /// </summary>
        public void SaveProfile(List<string> propNameList, string pathName)
        {
            // The formatter is shared with LoadProfile and created only once.
            if (profileFormatter == null)
            {
                profileFormatter = new ProfileFormatter(this);
            }

            // create directory, if not exist
            string directory = Path.GetDirectoryName(pathName);
            // Path.GetDirectoryName returns an empty string for a bare file name and null for a
            // root path. Directory.CreateDirectory throws ArgumentException for the empty string
            // and ArgumentNullException for null, so pathName needs a folder part.
            if(!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // FileName is set on every call, so the last save or load decides which file the
            // formatter refers to.
            profileFormatter.FileName = pathName;
            profileFormatter.Save(propList, propNameList);
        }

        /// <summary>
        /// Saves to the per-user roaming application-data folder, as
        /// &lt;AppData&gt;\Belderio\&lt;appName&gt;\&lt;profileName&gt;.bin.
        /// </summary>
        public void SaveProfile(List<string> propNameList, string appName, string profileName)
        {
            const string savePath = @"\Belderio\";

            // The path is built by plain concatenation with hard-coded backslashes, and appName
            // and profileName are used as given. For appName "Viewer" and profileName "Lab", the
            // file is Lab.bin in a Viewer subfolder under the savePath folder.
            String path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + savePath + appName + @"\";

            SaveProfile(propNameList, path + profileName + ".bin");
        }

        /// <summary>
        /// allUsers selects CommonApplicationData, which is shared by all users of the machine,
        /// instead of the per-user roaming ApplicationData. Otherwise this overload builds the same
        /// path as the three-argument one.
        /// </summary>
        public void SaveProfile(List<string> propNameList, string appName, string profileName, bool allUsers)
        {
            const string savePath = @"\Belderio\";

            string path;
            if (allUsers)
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                    + savePath + appName + @"\";
            }
            else
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                    + savePath + appName + @"\";
            }
            SaveProfile(propNameList, path + profileName + ".bin");
        }

        /// <summary>
        /// Builds the same per-user path as the three-argument SaveProfile, so a profile saved
        /// there with the same appName and profileName is found here.
        /// </summary>
        public void LoadProfile(string appName, string profileName)
        {
            const string savePath = @"\Belderio\";

            String path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) 
                + savePath + appName + @"\";

            LoadProfile(path + profileName + ".bin");
        }

        /// <summary>
        /// Counterpart of the four-argument SaveProfile. The same allUsers value must be passed as
        /// when the profile was saved, because the two base folders are separate.
        /// </summary>
        public void LoadProfile(string appName, string profileName, bool allUsers)
        {
            const string savePath = @"\Belderio\";

            string path;
            if (allUsers)
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                    + savePath + appName + @"\";
            }
            else
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                    + savePath + appName + @"\";
            }

            LoadProfile(path + profileName + ".bin");
        }

        /// <summary>
        /// Reads a profile through the shared formatter and copies each loaded value into the live
        /// property of the same type by assigning its Current. Identity, version, ping, image size,
        /// frame-time, BIT and temperature entries are skipped as read-only, auto white set is also
        /// skipped, and any type not listed has no effect. Nothing here catches exceptions, so a
        /// failure partway through keeps the values assigned up to that point.
        /// </summary>
        public void LoadProfile(string pathName)
        {
            if (profileFormatter == null)
            {
                profileFormatter = new ProfileFormatter(this);
            }

            profileFormatter.FileName = pathName;
            // The loaded objects are separate from this control's fields, and only their Current
            // values are used.
            List<KVL_BaseProperty> loadPropList = profileFormatter.Load();

            // Entries are applied one at a time, in the order the formatter returns them.
            foreach (object obj in loadPropList)
            {
                if( (obj is DeviceNameProperty) ||
                    (obj is SerialNumberProperty) ||
                    (obj is FunctionModelIDProperty) ||
                    (obj is FunctionModelVersionProperty)
                    )
                {
                    // read only property 
                }
                else if ( (obj is RevisionProperty) ||
                    (obj is SoftwareVersionProperty) ||
                    (obj is FirmwareVersionProperty) ||
                    (obj is HardwareVersionProperty) ||
                    (obj is PingProperty))
                {
                    // read only property ignored
                }
                else if (obj is RestartProperty)
                {
                    RestartProperty prop = (obj as RestartProperty);
                    this.m_restart.Current = prop.Current;
                }
                else if (obj is OutputEnableProperty)
                {
                    OutputEnableProperty prop = (obj as OutputEnableProperty);
                    this.m_outputEnable.Current = prop.Current;
                }
                else if (obj is LoadSettingsProperty)
                {
                    LoadSettingsProperty prop = (obj as LoadSettingsProperty);
                    this.m_loadSettings.Current = prop.Current;
                }
                else if (obj is SaveSettingsProperty)
                {
                    SaveSettingsProperty prop = (obj as SaveSettingsProperty);
                    this.m_saveSettings.Current = prop.Current;
                }
                else if (obj is StartupSettingsProperty)
                {
                    StartupSettingsProperty prop = (obj as StartupSettingsProperty);
                    this.m_startupSettings.Current = prop.Current;
                }
                else if (obj is ShowMeasureFrameProperty)
                {
                    ShowMeasureFrameProperty prop = (obj as ShowMeasureFrameProperty);
                    this.m_showMeasureFrame.Current = prop.Current;
                }
                else if (obj is MeasureFrameColorProperty)
                {
                    MeasureFrameColorProperty prop = (obj as MeasureFrameColorProperty);
                    this.m_measureFrameColor.Current = prop.Current;

                }
                else if (obj is MeasureWindowProperty)
                {
                    MeasureWindowProperty prop = (obj as MeasureWindowProperty);
                    // Indexed entries use the loaded object's Index to choose the array slot. An
                    // Index outside the array throws IndexOutOfRangeException and stops the load.
                    this.m_measureWindow[prop.Index].Current = prop.Current;
                }
                else if (obj is MeasureValuesProperty)
                {
                    MeasureValuesProperty prop = (obj as MeasureValuesProperty);
                    this.m_measureValues[prop.Index].Current = prop.Current;
                }
                else if (obj is AETProperty)
                {
                    AETProperty prop = (obj as AETProperty);
                    this.m_aet.Current = prop.Current;

                }
                else if (obj is AGCProperty)
                {
                    AGCProperty prop = (obj as AGCProperty);
                    this.m_agc.Current = prop.Current;

                }
                else if (obj is AutomaticLevelProperty)
                {
                    AutomaticLevelProperty prop = (obj as AutomaticLevelProperty);
                    this.m_autoLevel.Current = prop.Current;

                }
                else if (obj is GainProperty)
                {
                    GainProperty prop = (obj as GainProperty);
                    this.m_gain.Current = prop.Current;
                }
                else if (obj is ExposureModeProperty)
                {
                    ExposureModeProperty prop = (obj as ExposureModeProperty);
                    this.m_exposureMode.Current = prop.Current;

                }
                else if (obj is ExposureProperty)
                {
                    ExposureProperty prop = (obj as ExposureProperty);
                    this.m_exposure.Current = prop.Current;

                }
                else if (obj is ExposureSequenceModeProperty)
                {
                    ExposureSequenceModeProperty prop = (obj as ExposureSequenceModeProperty);
                    this.m_exposureSequenceMode.Current = prop.Current;
                }
                else if (obj is ExposureSequenceListProperty)
                {
                    ExposureSequenceListProperty prop = (obj as ExposureSequenceListProperty);
                    // m_exposureSequenceList has slots 0 to 31.
                    this.m_exposureSequenceList[prop.Index].Current = prop.Current;
                }
                else if (obj is TriggerProperty)
                {
                    TriggerProperty prop = (obj as TriggerProperty);
                    this.m_trigger.Current = prop.Current;

                }
                else if (obj is BinningProperty)
                {
                    BinningProperty prop = (obj as BinningProperty);
                    this.m_binning.Current = prop.Current;

                }
                else if (obj is ColorCodingProperty)
                {
                    ColorCodingProperty prop = (obj as ColorCodingProperty);
                    this.m_colorCoding.Current = prop.Current;

                }
                else if ((obj is ImageSizeProperty) ||
                    (obj is TimeBetweenFramesProperty))
                {
                    // read only property
                }
                else if (obj is TriggerTimerProperty)
                {
                    TriggerTimerProperty prop = (obj as TriggerTimerProperty);
                    this.m_triggerTimer.Current = prop.Current;

                }
                else if (obj is ReadoutAreaProperty)
                {
                    ReadoutAreaProperty prop = (obj as ReadoutAreaProperty);
                    this.m_readoutArea.Current = prop.Current;
                }
                else if (obj is FrameMaskProperty)
                {
                    FrameMaskProperty prop = (obj as FrameMaskProperty);
                    this.m_frameMask.Current = prop.Current;
                }
                else if (obj is PacketSizeProperty)
                {
                    PacketSizeProperty prop = (obj as PacketSizeProperty);
                    this.m_packetSize.Current = prop.Current;
                }
                else if (obj is AutoWhitesetProperty)
                {
                    // not restored
                }
                else if (obj is ColorBalanceProperty)
                {
                    // Colour balance is restored, even though the white-set mode branch just above
                    // leaves that mode unchanged.
                    ColorBalanceProperty prop = (obj as ColorBalanceProperty);
                    this.m_colorBalance.Current = prop.Current;
                }
                else if (obj is ColorSaturationProperty)
                {
                    ColorSaturationProperty prop = (obj as ColorSaturationProperty);
                    this.m_colorSaturation.Current = prop.Current;
                }
                else if (obj is LightSourceProperty)
                {
                    LightSourceProperty prop = (obj as LightSourceProperty);
                    this.m_lightSource.Current = prop.Current;
                }
                else if (obj is GammaIndexProperty)
                {
                    GammaIndexProperty prop = (obj as GammaIndexProperty);
                    this.m_gammaIndex.Current = prop.Current;
                }
                else if (obj is BrightnessProperty)
                {
                    BrightnessProperty prop = (obj as BrightnessProperty);
                    this.m_brightness.Current = prop.Current;
                }
                else if (obj is ContrastProperty)
                {
                    ContrastProperty prop = (obj as ContrastProperty);
                    this.m_contrast.Current = prop.Current;
                }
                else if (obj is SharpnessProperty)
                {
                    SharpnessProperty prop = (obj as SharpnessProperty);
                    this.m_sharpness.Current = prop.Current;
                }
                else if (obj is LineGeneratorShowProperty)
                {
                    LineGeneratorShowProperty prop = (obj as LineGeneratorShowProperty);
                    this.m_lgShow[prop.Index].Current = prop.Current;
                }
                else if (obj is LineGeneratorPositionProperty)
                {
                    LineGeneratorPositionProperty prop = (obj as LineGeneratorPositionProperty);
                    this.m_lgPosition[prop.Index].Current = prop.Current;
                }
                else if (obj is LineGeneratorStyleProperty)
                {
                    LineGeneratorStyleProperty prop = (obj as LineGeneratorStyleProperty);
                    this.m_lgStyle[prop.Index].Current = prop.Current;
                }
                else if (obj is LineGeneratorSizeProperty)
                {
                    LineGeneratorSizeProperty prop = (obj as LineGeneratorSizeProperty);
                    this.m_lgSize.Current = prop.Current;
                }
                else if (obj is IOModeProperty)
                {
                    IOModeProperty prop = (obj as IOModeProperty);
                    this.m_ioMode.Current = prop.Current;
                }
                else if (obj is IOPortProperty)
                {
                    IOPortProperty prop = (obj as IOPortProperty);
                    this.m_ioPort.Current = prop.Current;
                }
                else if (obj is ExtSerialPortBaudrateProperty)
                {
                    ExtSerialPortBaudrateProperty prop = (obj as ExtSerialPortBaudrateProperty);
                    this.m_extSerialBaudrate.Current = prop.Current;
                }
                else if (obj is ExtSerialDataProperty)
                {
                    ExtSerialDataProperty prop = (obj as ExtSerialDataProperty);
                    this.m_extSerialData.Current = prop.Current;
                }
                else if (obj is PatternGeneratorProperty)
                {
                    PatternGeneratorProperty prop = (obj as PatternGeneratorProperty);
                    this.m_patternGenerator.Current = prop.Current;
                }
                else if ((obj is BITStatusProperty) ||
                    (obj is TemperatureStatusProperty))
                {
                    // read only property
                }
                else if (obj is SignatureModeProperty)
                {
                    SignatureModeProperty prop = (obj as SignatureModeProperty);
                    // The signature fields are non-null only on signing cameras whose signing
                    // block was built successfully, so these branches expect a profile saved from
                    // such a camera.
                    this.m_signatureMode.Current = prop.Current;
                }
                else if (obj is SignatureDataDateTimeProperty)
                {
                    SignatureDataDateTimeProperty prop = (obj as SignatureDataDateTimeProperty);
                    this.m_signatureDataDateTime.Current = prop.Current;
                }
                else if (obj is SignatureDataTextProperty)
                {
                    SignatureDataTextProperty prop = (obj as SignatureDataTextProperty);
                    this.m_signatureDataText.Current = prop.Current;
                }
                else if (obj is SignatureDataTimeoutProperty)
                {
                    SignatureDataTimeoutProperty prop = (obj as SignatureDataTimeoutProperty);
                    this.m_signatureDataTimeout.Current = prop.Current;
                }
                else if (obj is SignaturePublicKeyProperty)
                {
                    SignaturePublicKeyProperty prop = (obj as SignaturePublicKeyProperty);
                    this.m_signaturePublicKey.Current = prop.Current;
                }
                else if (obj is CoolingModeProperty)
                {
                    CoolingModeProperty prop = (obj as CoolingModeProperty);
                    // Likewise, the cooling and slow-scan fields exist only when isCoolingCamera
                    // is true.
                    this.m_coolingMode.Current = prop.Current;
                }
                else if (obj is SlowScanProperty)
                {
                    SlowScanProperty prop = (obj as SlowScanProperty);
                    this.m_slowScan.Current = prop.Current;
                }
            }
        }

        /// <summary>
        /// Identity values are read from the camera during FillDeviceProperties, and LoadProfile
        /// never overwrites them.
        /// </summary>
        public KVL_String DeviceName
        {
            get { return (m_deviceName); }
        }

        public KVL_String SerialNumber
        {
            get { return (m_serialNumber); }
        }

        public KVL_UInt32 FunctionModelID
        {
            get { return (m_fumoID); }
        }

        public KVL_Version FunctionModelVersion
        {
            get { return (m_fumoVersion); }
        }

        public KVL_Version Revision
        {
            get { return (m_revision); }
        }

        public KVL_Version SoftwareVersion
        {
            get { return (m_softwareVersion); }
        }

        public KVL_Version FirmwareVersion
        {
            get { return (m_firmwareVersion); }
        }

        public KVL_Version HardwareVersion
        {
            get { return (m_hardwareVersion); }
        }

        public KVL_Bool Ping
        {
            get { return (m_ping); }
        }

        public KVL_Bool Restart
        {
            get { return (m_restart); }
        }

        public KVL_Bool OutputEnable
        {
            get { return (m_outputEnable); }
        }

        public KVL_Enum LoadSettings
        {
            get { return (m_loadSettings); }
        }

        public KVL_Enum SaveSettings
        {
            get { return (m_saveSettings); }
        }

        public KVL_Enum StartupSettings
        {
            get { return (m_startupSettings); }
        }

        public KVL_Bool ShowMeasureFrame
        {
            get { return (m_showMeasureFrame); }
        }

        public KVL_Enum MeasureFrameColor
        {
            get { return (m_measureFrameColor); }
        }

        /// <summary>
        /// Returns null only when the array was never built. An index outside MeasureWindowIndex's
        /// count throws.
        /// </summary>
        public KVL_Area MeasureWindow(int index)
        {
            if(m_measureWindow != null)
                return (m_measureWindow[index]);

            return (null);
        }

        /// <summary>
        /// Follows the same pattern. The W0pc, W1pc and FullPic slots are filled, and Request
        /// refreshes them for subscribers.
        /// </summary>
        public KVL_UInt32 MeasureValues(int index)
        {
            if(m_measureValues != null)
                return (m_measureValues[index]);

            return (null);
        }


        public KVL_Bool AET
        {
            get { return (m_aet); }
        }

        public KVL_Bool AGC
        {
            get { return (m_agc); }
        }

        public KVL_Byte AutomaticLevel
        {
            get { return (m_autoLevel); }
        }

        /// <summary>
        /// While AGC is on, Request overwrites this property's Current with the device's gain once
        /// a second, as long as a handler is subscribed.
        /// </summary>
        public KVL_UInt16 Gain
        {
            get { return (m_gain); }
        }

        public KVL_Enum ExposureMode
        {
            get { return (m_exposureMode); }
        }

        /// <summary>
        /// While AET is on, Request refreshes this property's Current from the device on every tick
        /// for subscribers.
        /// </summary>
        public KVL_Exposure Exposure
        {
            get { return (m_exposure); }
        }

        public KVL_Byte ExposureSequenceMode
        {
            get { return (this.m_exposureSequenceMode); }
        }

        /// <summary>
        /// No null check here: valid indexes are 0 to 31, and anything else throws.
        /// </summary>
        public KVL_Exposure ExposureSequenceList(int index)
        {
            return (m_exposureSequenceList[index]);
        }

        public KVL_Bool Trigger
        {
            get { return (m_trigger); }
        }

        public KVL_UInt16 TriggerTimer
        {
            get { return (m_triggerTimer); }
        }

        public KVL_Binning Binning
        {
            get { return (m_binning); }
        }

        public KVL_Enum ColorCoding
        {
            get { return (m_colorCoding); }
        }

        public KVL_Size ImageSize
        {
            get { return (m_imageSize); }
        }
        public KVL_UInt32 TimeBetweenFrames
        {
            get { return (m_tbf); }
        }

        /// <summary>
        /// Absolute coordinates. The measure windows and line positions use coordinates relative to
        /// this area, as it was when they were built.
        /// </summary>
        public KVL_Area ReadoutArea
        {
            get { return (m_readoutArea); }
        }

        public KVL_Area FrameMask
        {
            get { return (m_frameMask); }
        }

        /// <summary>
        /// While this is set to Push and enabled, Request reads its value back from the device.
        /// </summary>
        public KVL_Enum AutoWhiteset
        {
            get { return (m_autoWhiteset); }
        }

        /// <summary>
        /// While white set is enabled and in Push, Request refreshes this property's Current from
        /// the device for subscribers.
        /// </summary>
        public KVL_RGB ColorBalanceRGB
        {
            get { return(m_colorBalance); }
        }

        public KVL_Byte ColorSaturation
        {
            get { return (m_colorSaturation); }
        }

        public KVL_Enum LightSource
        {
            get { return (m_lightSource); }
        }

        public KVL_SByte GammaIndex
        {
            get { return (m_gammaIndex); }
        }

        public KVL_UInt16 Brightness
        {
            get { return (m_brightness); }
        }

        public KVL_Byte Contrast
        {
            get { return (m_contrast); }
        }

        public KVL_Byte Sharpness
        {
            get { return (m_sharpness); }
        }

        /// <summary>
        /// Indexed by DXMEnums.LineIndex. Returns null only when the array is missing.
        /// </summary>
        public KVL_Bool LineGeneratorShow(int index)
        {
            if(m_lgShow != null)
                return (m_lgShow[index]);

            return (null);
        }

        /// <summary>
        /// Positions are relative to the readout area and default to its centre.
        /// </summary>
        public KVL_Position LineGeneratorPosition(int index)
        {
            if(m_lgPosition != null)
                return (m_lgPosition[index]);
            return (null);
        }

        public KVL_StyleLG LineGeneratorStyle(int index)
        {
            if(m_lgStyle != null)
                return(m_lgStyle[index]);

            return (null);
        }
        public KVL_SizeLG LineGeneratorSize
        {
            get { return (m_lgSize); }
        }

        public KVL_Byte IOMode
        {
            get { return (m_ioMode); }
        }

        public KVL_Byte IOPort
        {
            get { return (m_ioPort); }
        }

        public KVL_Enum ExtSerialBaudrate
        {
            get { return (m_extSerialBaudrate); }
        }

        public KVL_String ExtSerialData
        {
            get { return (m_extSerialData); }
        }

        public KVL_Enum PatternGenerator
        {
            get { return (m_patternGenerator); }
        }

        public KVL_Byte BITStatus
        {
            get { return (m_bitStatus); }
        }

        /// <summary>
        /// Indexed by DXMEnums.TempSensor. There is no null check, so an index outside the array
        /// throws.
        /// </summary>
        public KVL_SByte TemperatureStatus(int index)
        {
            return (m_temperatureStatus[index]);
        }

        public KVL_UInt16 PacketSize
        {
            get { return (m_packetSize); }
        }

        /// <summary>
        /// The index must come from ReadoutAreaIndexV15 for function-model versions below 2 and
        /// from ReadoutAreaIndexV20 otherwise, because the array was built with that index set.
        /// </summary>
        public KVL_Area ReadoutAreaDomain(int index)
        {
            return (m_readoutAreaDomain[index]);
        }

        public KVL_UInt32 ReadoutTime
        {
            get { return (m_readoutTime); }
        }

        public KVL_UInt32 PixelClock
        {
            get { return (m_pixelClock); }
        }

        /// <summary>
        /// These helpers are assigned once, in the constructor, after the properties were built.
        /// </summary>
        public DXMExposureTimeLinProperty DxmLinearExposureTime
        {
            get { return dxmExpTimeLinProp; }
        }

        public DXMExposureTimeLinExponControl DxmExposureTimeLinExponControl
        {
            get { return (dxmExpTimeLinExponCtrl); }
        }

        public DXMExposureTimeExponControl DxmExposureTimeExponControl
        {
            get { return (dxmExpTimeExponCtrl); }
        }

        /// <summary>
        /// Derived from devName in FillDeviceProperties.
        /// </summary>
        public bool IsDXCamera
        {
            get { return (isDXCamera); }
        }

        public bool IsColorCamera
        {
            get { return (isColorCamera); }
        }

        /// <summary>
        /// Null unless IsSigningCamera is true, and also null when building the signing properties
        /// failed.
        /// </summary>
        public KVL_Byte SignatureMode
        {
            get { return (this.m_signatureMode); }
        }

        public KVL_Bool SignatureDataDateTime
        {
            get { return (m_signatureDataDateTime); }
        }

        public KVL_UInt32 SignatureDataTimeout
        {
            get { return (m_signatureDataTimeout); }
        }

        public KVL_String SignatureDataText
        {
            get { return (m_signatureDataText); }
        }

        public bool IsSigningCamera
        {
            get { return (isSigningCamera); }
        }

        public KVL_PublicKey SignaturePublicKey
        {
            get { return (m_signaturePublicKey); }
        }

        public bool IsCoolingCamera
        {
            get { return (isCoolingCamera); }
        }

        /// <summary>
        /// Null unless IsCoolingCamera is true.
        /// </summary>
        public KVL_Enum CoolingMode
        {
            get { return (this.m_coolingMode); }
        }

        /// <summary>
        /// Refreshed by Request from dxmCoolingControl.CcdCoolingStatus when a handler is
        /// subscribed and the cooling interface exists.
        /// </summary>
        public KVL_Byte CoolingStatus
        {
            get { return (this.m_coolingStatus); }
        }

        public KVL_Enum SlowScan
        {
            get { return (this.m_slowScan); }
        }
    }
}
