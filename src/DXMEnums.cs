namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Container for all module enums.
    /// </summary>
    public class DXMEnums
    {
        /// <summary>
        /// Supported baundrates by RS232.
        /// </summary>
        public enum Baudrates
        {
            /// <summary>
            /// Baundrate is off.
            /// </summary>
            Off = 0,
            /// <summary>
            /// Baundrate of 2400 baud.
            /// </summary>
            Baud2400 = 4,
            /// <summary>
            /// Baundrate of 4800 baud.
            /// </summary>
            Baud4800 = 5,
            /// <summary>
            /// Baundrate of 9600 baud.
            /// </summary>
            Baud9600 = 6,
            /// <summary>
            /// Baundrate of 19200 baud.
            /// </summary>
            Baud19200 = 7,
            /// <summary>
            /// Baundrate of 38400 baud.
            /// </summary>
            Baud38400 = 8,
            /// <summary>
            /// Baundrate of 57600 baud.
            /// </summary>
            Baud57600 = 9,
            /// <summary>
            /// Baundrate of 115200 baud.
            /// </summary>
            Baud115200 = 10
        }
        /// <summary>
        /// Which image sensor pixels should be combined into one image pixel. This reduces the resulting image size by that factor and increases image intensity.
        /// <para> Avaiable for G01/C12/G10/C15/G20/C20/C21/G4-2.</para>
        /// </summary>
        public enum BinningMono
        {
            /// <summary>
            /// No binning. 1 sensor pixel corresponds to 1 image pixel.
            /// </summary>
            binning1x = 1,
            /// <summary>
            /// 2x2 binning. 4 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning2x = 2,
            /// <summary>
            /// 3x3 binning. 9 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning3x = 3,
            /// <summary>
            /// 4x4 binning. 16 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning4x = 4,
            /// <summary>
            /// 5x5 binning. 25 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning5x = 5,
            /// <summary>
            /// 6x6 binning. 36 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning6x = 6,
            /// <summary>
            /// 7x7 binning. 49 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning7x = 7,
            /// <summary>
            /// 8x8 binning. 64 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning8x = 8
        }

        /// <summary>
        /// Which image sensor pixels should be combined into one image pixel. This reduces the resulting image size by that factor and increases image intensity.
        /// <para> Avaiable for G1/C1/G20/C20</para>
        /// </summary>
        public enum BinningColorV20
        {
            /// <summary>
            /// No binning. 1 sensor pixel corresponds to 1 image pixel.
            /// </summary>
            binning1x = 1,
        }

        /// <summary>
        /// Which image sensor pixels should be combined into one image pixel. This reduces the resulting image size by that factor and increases image intensity
        /// <para> Avaiable for C12/C15/C21/C4-2</para>
        /// </summary>
        public enum BinningColorV21
        {
            /// <summary>
            /// No binning. 1 sensor pixel corresponds to 1 image pixel.
            /// </summary>
            binning1x = 1,
            /// <summary>
            /// 2x2 binning. 4 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning2x = 2,
            /// <summary>
            /// 3x3 binning. 9 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning3x = 3,
            /// <summary>
            /// 4x4 binning. 16 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning4x = 4,
            /// <summary>
            /// 5x5 binning. 25 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning5x = 5,
            /// <summary>
            /// 6x6 binning. 36 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning6x = 6,
            /// <summary>
            /// 7x7 binning. 49 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning7x = 7,
            /// <summary>
            /// 8x8 binning. 64 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning8x = 8
        }

        /// <summary>
        /// Which image sensor pixels should be combined into one image pixel. This reduces the resulting image size by that factor and increases image intensity.
        /// <para> Avaiable for C2-4/C2-0M</para>
        /// </summary>
        public enum BinningColor274
        {
            /// <summary>
            /// No binning. 1 sensor pixel corresponds to 1 image pixel.
            /// </summary>
            binning1x = 1,
            /// <summary>
            /// 2x2 binning. 4 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning2x = 2,
            /// <summary>
            /// 3x3 binning. 9 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning3x = 3,
            /// <summary>
            /// 4x4 binning. 16 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning4x = 4,
            /// <summary>
            /// 5x5 binning. 25 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning5x = 5,
            /// <summary>
            /// 6x6 binning. 36 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning6x = 6,
            /// <summary>
            /// 7x7 binning. 49 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning7x = 7,
            /// <summary>
            /// 8x8 binning. 64 sensor pixels corresponds to 1 image pixel.
            /// </summary>
            binning8x = 8
        }
    
        /// <summary>
        /// Currently supported resoulutions and subsampling modes for color cameras on kernel version 1.5.
        /// </summary>
        public enum ColorCodecColor15
        {
            /// <summary>
            /// Subsampled YUV in 422 format with 16 bits per pixel and no scaling.
            /// </summary>
            YUV422 = 51, //0x33
            /// <summary>
            /// RGB in 24 bits per pixel and no scaling.
            /// </summary>
            RGB24 = 101,
        }
    
        /// <summary>
        /// Currently supported resoulutions and subsampling modes for color cameras on kernel version 2.0.
        /// </summary>
        public enum ColorCodecColor20
        {
            /// <summary>
            /// Subsampled YUV in 422 format with 16 bits per pixel and no scaling.
            /// </summary>
            YUV422 = 51,
            /// <summary>
            /// RGB in 24 bits per pixel and no scaling.
            /// </summary>
            RGB24 = 101
        }
    
        /// <summary>
        /// Currently supported resoulutions and subsampling modes for color cameras on kernel version 2.1.
        /// </summary>
        public enum ColorCodecColor21
        {
            /// <summary>
            /// DEMO: Average 12Bit output of mono data to buffer. Width and Height of buffer will be halfed in comparison to sensor readout.
            /// </summary>
            D12 = 151,
            /// <summary>
            /// Subsampled YUV in 422 format with 16 bits per pixel and no scaling.
            /// </summary>
            YUV422 = 51,
            /// <summary>
            /// RGB in 24 bits per pixel and no scaling.
            /// </summary>
            RGB24 = 101
        }
    
        /// <summary>
        /// Currently supported Subsampling modes for color cameras on kernel version 2.0.
        /// </summary>
        public enum ColorCodecColorOnlyYUV20
        {
            /// <summary>
            /// Subsampled YUV in 422 format with 16 bits per pixel and no scaling.
            /// </summary>
            YUV422 = 51
        }
        
        /// <summary>
        /// Currently supported resoulutions and subsampling modes for color cameras in Slow Scan on kernel version 2.0 and above.
        /// </summary>
        public enum ColorCodecColorOnlyYUV21
        {
            /// <summary>
            /// DEMO:
            /// </summary>
            D12 = 151,
            /// <summary>
            /// Subsampled YUV in 422 format with 16 bits per pixel and no scaling.
            /// </summary>
            YUV422 = 51,
           
        }
        
        /// <summary>
        /// Currently supported resoulutions and subsampling modes for color cameras in Slow Scan on kernel version 1.5 and above.
        /// </summary>
        public enum ColorCodecColorS
        {
            /// <summary>
            /// Subsampled YUV in 422 format with 16 bits per pixel and no scaling.
            /// </summary>
            YUV422 = 51
        }

        /// <summary>
        /// Currently supported resoulutions and subsampling modes for miniF01/G01/C12/G10/C15/TT1/G20/C20/C21/G4-2 in fixed binning mode.
        /// </summary>
        public enum ColorCodecMonoFW
        {
            /// <summary>
            /// 8 bits per pixel and no scaling.
            /// </summary>
            Y8 = 0,
            /// <summary>
            /// 12 bits per pixel and no scaling.
            /// </summary>
            Y12 = 4
        }
        
        /// <summary>
        /// Currently supported resoulutions and subsampling modes for miniF01/G01/C12/G10/C15/G20/C20/C21/G4-2 in advanced binning mode.
        /// </summary>
        public enum ColorCodecMono
        {
            /// <summary>
            /// 12 bits per pixel and no scaling.
            /// </summary>
            Y12 = 4,
        }

        /// <summary>
        /// Currently supported resoulutions and subsampling modes for cameras in Slow Scan mode.
        /// </summary>
        public enum ColorCodecMonoS
        {
            /// <summary>
            /// 12 bits per pixel and no scaling.
            /// </summary>
            Y12 = 4
        }

        /// <summary>
        /// Currently supported resoulutions and subsampling modes for C-TT1
        /// </summary>
        public enum ColorCodecMonoTT
        {
            /// <summary>
            /// 12 bits per pixel and no scaling.
            /// </summary>
            Y12 = 4,
        }

        /// <summary>
        /// Currently supported resoulutions and subsampling modes for Camera HDR. In this mode the camera is in free running mode. The minimum expose time is 10µS not more than 60sec are supported. The exposure time has a format of .3
        /// </summary>
        public enum ColorCodecMonoHDR
        {
            /// <summary>
            /// 16 bits per pixel and no scaling.
            /// </summary>
            Y16 = 8,
        }

        /// <summary>
        /// Standard colors for colorer wheel.
        /// </summary>
        public enum ColorsCol
        {
            /// <summary>
            /// Black forground.
            /// </summary>
            Black = 0,
            /// <summary>
            /// Red forground.
            /// </summary>
            Red = 1,
            /// <summary>
            /// Green forground.
            /// </summary>
            Green = 2,
            /// <summary>
            /// Blue forground.
            /// </summary>
            Blue = 3,
            /// <summary>
            /// White forground.
            /// </summary>
            White = 4
        }

        /// <summary>
        /// Mono colors for color wheel.
        /// </summary>
        public enum ColorsMono
        {
            /// <summary>
            /// Black forground.
            /// </summary>
            Black = 0,
            /// <summary>
            /// 25% gray forground.
            /// </summary>
            Gray25 = 1,
            /// <summary>
            /// 50% gray forground.
            /// </summary>
            Gray50 = 2,
            /// <summary>
            /// 75% gray forground.
            /// </summary>
            Gray75 = 3,
            /// <summary>
            /// White forground.
            /// </summary>
            White = 4
        }
        
        /// <summary>
        /// Values for cooling.
        /// </summary>
        public enum CoolingMode
        {
            /// <summary>
            /// Cooling element disabled.
            /// </summary>
            Off = 0,
            /// <summary>
            /// Cooling element is controlled using the targeted operations temperature.
            /// </summary>
            Controlled = 1,
            /// <summary>
            /// Cooling element is set to its maximum.
            /// </summary>
            Maximum = 2
        }
        /// <summary>
        /// TriggerMode. Defines camera behaviour regarding picture aquisition.
        /// </summary>
        public enum ExpMode
        {
            /// <summary>
            /// No external trigger.
            /// </summary>
            Zero = 0,
            /// <summary>
            /// Free running clocked. Parallel mode.
            /// </summary>
            FreeRunningParallel = 1,
            /// <summary>
            /// Free running clocked. Sequential mode.
            /// </summary>
            FreeRunningSequential = 2,
            /// <summary>
            /// Reset and restart mode.
            /// </summary>
            ResetRestart = 3,
            /// <summary>
            /// Exposure time defined. SYNC input parameter defined by host computer. Frame valid after exposure.
            /// </summary>
            FrameOnDemand = 4
        }
        /// <summary>
        /// TriggerMode. Defines camera behaviour regarding picture aquisition.
        /// </summary>
        public enum ExpModeSign
        {
            /// <summary>
            /// No external trigger.
            /// </summary>
            Zero = 0,
            /// <summary>
            /// Free running clocked. Parallel mode.
            /// </summary>
            FreeRunningParallel = 1,
            /// <summary>
            /// Free running clocked. Sequential mode.
            /// </summary>
            FreeRunningSequential = 2,
            /// <summary>
            /// Reset and restart mode.
            /// </summary>
            ResetRestart = 3,
            /// <summary>
            /// Triggered with SYNC signal from host computer.
            /// </summary>
            Sign = 4
        }
    
        /// <summary>
        /// Exposure bases for values of the exposure time property of mono cameras.
        /// </summary>
        public enum ExposureBase
        {
            /// <summary>
            /// Base PixelClock. 1 unit PixelClock.
            /// </summary>
            Base_PixelClock = 0, //PixelClock
            /// <summary>
            /// Base Microsecond. 1 unit 1µS.
            /// </summary>
            Base_1µs = 1, // 1 µs
            /// <summary>
            /// Base 10Microseconds. 1 unit 10µS.
            /// </summary>
            Base_10µs = 2, // 10 µs
            /// <summary>
            /// Base 100 Microseconds. 1 unit 100µS.
            /// </summary>
            Base_100µs = 3, // 100 µs
            /// <summary>
            /// Base Milliseconds. 1 unit 1mS.
            /// </summary>
            Base_1ms = 4, // 1 ms
            /// <summary>
            /// Base 10 Milliseconds. 1 unit 10mS.
            /// </summary>
            Base_10ms = 5, // 10 ms
            /// <summary>
            /// Base 100 Milliseconds. 1 unit 100mS.
            /// </summary>
            Base_100ms = 6, // 100 ms
            /// <summary>
            /// Base Seconds 1 unit 1S.
            /// </summary>
            Base_1s = 7 // 1 s
        }
    
        /// <summary>
        /// Supported light source types.
        /// </summary>
        public enum LightSourceTypes
        {
            /// <summary>
            /// Daylight. [400-1100nm]
            /// </summary>
            Daylight = 0,
            /// <summary>
            /// Halogen light source. [450-1064nm]
            /// </summary>
            Halogen = 1,
            /// <summary>
            /// Cold light source. [400-700nm]
            /// </summary>
            Led = 2,
            /// <summary>
            /// Linear light source. [700-1000nm]
            /// </summary>
            Linear = 3
        }

        /// <summary>
        /// linestyle for cross.
        /// </summary>
        public enum LineStyles
        {
            /// <summary>
            /// Continuous line.
            /// </summary>
            Solid = 0,
            /// <summary>
            /// Dashed line.
            /// </summary>
            Dashed = 1
        }

        /// <summary>
        /// Values for LoadSaveSettings. 1 and 2 are currently not supported by the kernel.
        /// </summary>
        public enum LoadSaveSettings
        {
            /// <summary>
            /// default.
            /// </summary>
            Default = 0,
            /// <summary>
            /// user 1.
            /// </summary>
            User1 = 1,
            /// <summary>
            /// user 2.
            /// </summary>
            User2 = 2
        }

        /// <summary>
        /// Index into the ReadoutAreas array Kernel V1.5.
        /// </summary>
        public enum ReadoutAreaIndexV15
        {
            /// <summary>
            /// current active readout area.
            /// </summary>
            current = 0,
            /// <summary>
            /// maximum readout area.
            /// </summary>
            max = 1,
            /// <summary>
            /// active readout area.
            /// </summary>
            active = 2,
            /// <summary>
            /// number of readout areas.
            /// </summary>
            count = 3
        }
    
        /// <summary>
        /// Index into the ReadoutAreas array Kernel V2.0 and higher.
        /// </summary>
        public enum ReadoutAreaIndexV20
        {
            /// <summary>
            /// maximum application readout area.
            /// </summary>
            max = 1,
            /// <summary>
            /// minimum application readout area.
            /// </summary>
            active = 2,
            /// <summary>
            /// maximum sensor size.
            /// </summary>
            min = 3,
            /// <summary>
            /// number of readout areas, index 0 unused.
            /// </summary>
            count = 4
        }
    
        /// <summary>
        /// Modes for signaturetext.
        /// </summary>
        public enum SignatureMode
        {
            /// <summary>
            /// Signaturetext is off.
            /// </summary>
            Off = 0,
            /// <summary>
            /// Signaturetext only.
            /// </summary>
            NoText = 1,
            /// <summary>
            /// Signaturetext and Text.
            /// </summary>
            Text = 2
        }

        /// <summary>
        /// Supported Slow Scan modes.
        /// </summary>
        public enum SlowScanMode
        {
            /// <summary>
            /// Slow Scan is off.
            /// </summary>
            Off = 1,
            /// <summary>
            /// Slow Scan is on.
            /// </summary>
            On = 4
        }
    
        /// <summary>
        /// Values for StartupSettings. 1 and 2 are currently not supported by the kernel.
        /// </summary>
        public enum StartupSettings
        {
            /// <summary>
            /// user 1 settings at startup are used for PowerUp Microcontroller.
            /// </summary>
            User1 = 1,
            /// <summary>
            /// user 2 settings at startup are used For PowerUp Microcontroller.
            /// </summary>
            User2 = 2
        }

        /// <summary>
        /// Sensor temperature sources.
        /// </summary>
        public enum TemperatureSources
        {
            /// <summary>
            /// PCB Temperature.
            /// </summary>
            PCB = 0, //PCB Temp
            /// <summary>
            /// CCD Temperature.
            /// </summary>
            CCD = 1 //Sensor Temp
        }
        
        /// <summary>
        /// Test patterns for mono cameras.
        /// </summary>
        public enum TestPatternsBW
        {
            /// <summary>
            /// Test pattern output is disabled.
            /// </summary>
            Off = 0,
            /// <summary>
            /// Test pattern is set to black and white bars.
            /// </summary>
            Bars = 1,
            /// <summary>
            /// Test pattern is set to Black white bars with 90% burst of 100mS.
            /// </summary>
            BarsAndBurst = 2,
            /// <summary>
            /// Test pattern is set to 90% burst of 100mS.
            /// </summary>
            Burst = 3
        }
        
        /// <summary>
        /// Test patterns for color cameras.
        /// </summary>
        public enum TestPatternsC
        {
            /// <summary>
            /// Test pattern output is disabled.
            /// </summary>
            Off = 0,
            /// <summary>
            /// Test pattern is set to black and red bars with a width of 64.
            /// </summary>
            Bars = 1
        }

        /// <summary>
        /// Whiteset mode.
        /// </summary>
        public enum WhitesetMode
        {
            /// <summary>
            /// Whitecalibration is off.
            /// </summary>
            Off = 0,
            /// <summary>
            /// Walike button push to set whitebalance.
            /// </summary>
            Push = 2
        }

        /// <summary>
        /// Line generator lines.
        /// </summary>
        public enum LineIndex { line0 = 0, line1 = 1, count }

        /// <summary>
        /// Measure windows.
        /// </summary>
        public enum MeasureWindowIndex { S0 = 0, S1 = 1, count }

        /// <summary>
        /// Measure values inside measure window 0: mean, minimum, maximum.
        /// </summary>
        public enum MeasureValueIndex { W0pc = 0, W1pc = 1, FullPic = 2, count }

        /// <summary>
        /// Temperature sensors: internal reference (PCB) and external (CCD).
        /// </summary>
        public enum TempSensor { internalReference = 0, external = 1, count }
    }
}
