namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Holds eight preset exposure-time slots, and an index selecting one of them.
    /// </summary>
    public class DXMExposureTimeExponControl
    {
        DXMExposureTimeExponLUT dxmExpTimeLUT;
        uint[] expTimeLUTArray;
        int expTimeLUTIndex;

        /// <summary>
        /// Initialize the parameter
        /// </summary>
        /// <param name="pixelClockValue"></param>
        /// <param name="readoutTimeValue"></param>
        public DXMExposureTimeExponControl(uint pixelClockValue, uint readoutTimeValue)
        {
            this.dxmExpTimeLUT = new DXMExposureTimeExponLUT(pixelClockValue, readoutTimeValue);
            this.expTimeLUTArray = new uint[8];
            // Every slot starts at the index value of the readout time.
            for (int i = 0; i < 8; i++)
            {
                this.expTimeLUTArray[i] = (uint)this.dxmExpTimeLUT.ToIndexValue(this.dxmExpTimeLUT.ReadoutTime);
            }

            this.expTimeLUTIndex = -1; //no index selected

        }

        /// <summary>
        /// Get the object of DXMExposureTimeExponLUT to get information about the timecalc-parameters.
        /// </summary>
        public DXMExposureTimeExponLUT ExpTimeLUT
        {
            get
            {
                return this.dxmExpTimeLUT;
            }
        }

        /// <summary>
        /// Get or Set the index of the LUT
        /// Get the index of the trackbarcontrol for exposure-time
        /// Set the index in the LUT (0 to 7) that used for exposure-time
        /// (should be between 0..7)
        /// </summary>
        public int ExpTimeLUTIndex
        {
            get
            {
                return (this.expTimeLUTIndex);
            }
            set
            {
                // Values outside 0..7 are ignored silently, so the previous index stays.
                if ((value >= 0) && (value < 8))
                {
                    this.expTimeLUTIndex = value;
                }
            }
        }

        /// <summary>
        /// Get or Set an index in LUT (0..7) to a conrete value for exposure-time.
        /// </summary>
        public uint ExpTimeLUTArray
        {
            get
            {
                return (this.expTimeLUTArray[this.expTimeLUTIndex]);
            }
            set
            {
                this.expTimeLUTArray[this.expTimeLUTIndex] = value;
            }
        }



    }
}
