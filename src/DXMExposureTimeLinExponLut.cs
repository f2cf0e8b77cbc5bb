/*
 * Builds a 512-entry table of exposure times in seconds for one sensor type and converts between
 * table indices, times, display text and camera base/counter pairs. The first linearLimit entries
 * step by 1 µs and the rest grow exponentially from there. ToIndexValue inverts that mapping,
 * ToString formats a time with a unit suited to its size, and ToCameraValues splits a table time
 * into a decimal base and an integer counter for the camera.
 */
using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    public class DXMExposureTimeLinExponLUT
    {
        #region data members

        int linearLimit;            // limit, linear and exponential
        /// <summary>
        /// Used as a table index, not a time: the control class seeds its slots with it and
        /// ToCameraValues compares indices against it.
        /// </summary>
        int standardTimeValue;

        double[] values;
        
        double expValue;            // exponential value
        double factValue;           // the factor value

        #endregion

        #region contructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DXMExposureTimeLinExponLUT(DXM_SENSORTYPES sensorType)
        {
            //LUT for exponential timings
            switch (sensorType)
            {
                // Every sensor uses a linearLimit of 30; the sensors differ only in
                // standardTimeValue and expValue, and ICX285 takes the default branch.
                case DXM_SENSORTYPES.DXM_ST_SONY_ICX274:
                    this.standardTimeValue = 226;
                    this.expValue = 0.0402886566;
                    this.linearLimit = 30;
                    break;
                case DXM_SENSORTYPES.DXM_ST_SONY_ICX205:
                    this.standardTimeValue = 231;
                    this.expValue = 0.040193723;
                    this.linearLimit = 30;
                    break;
                case DXM_SENSORTYPES.DXM_ST_KODAK_KAI1020:
                    this.standardTimeValue = 220;
                    this.expValue = 0.037698; 
                    this.linearLimit = 30;
                    break;
                default:
                    this.standardTimeValue = 220;
                    this.expValue = 0.0403861742;
                    this.linearLimit = 30;
                    break;
            }


            // With linearLimit 30 this is 31e-6 s, one step past the last linear entry, so index
            // 30 gets exp(0) × 31 µs = 31 µs and the exponential part joins the linear part
            // without a gap.
            this.factValue = (linearLimit + 1) / 1000000.0;

            this.values = new double[512];

            // Index i holds (i + 1) µs: index 0 is 1 µs, index 29 is 30 µs.
            for (int i = 0; i < linearLimit; i++)
            {
                //             1 / 1e6 * ( i + 1 ) 
                this.values[i] = (1e-6 * (i + 1));
            }

            for (int i = this.linearLimit; i < 512; i++)
            {
                //              exp( exp_value * ( float( idx - LIN_LIMIT    ) ) ) * fact_value
                this.values[i] = Math.Exp(this.expValue * Convert.ToDouble(i - this.linearLimit)) * this.factValue;
            }
        }

        #endregion

        #region properties

        public double this[int index]
        {
            get {return this.values[index];}
        }

        public int StandardTimeValue
        {
            get { return standardTimeValue; }
        }

        #endregion

        #region public functions

        public int ToIndexValue(double secValue)
        {
            // Inverse of the exponential fill: ln(secValue / factValue) / expValue counts the
            // steps past linearLimit. It is computed before the branch but used only for times of
            // 31 µs and above.
            double result = Math.Log (secValue / this.factValue) / this.expValue;
            
            if (secValue < factValue)
            {
                // Linear part: the table holds 1 µs at index 0, so n µs is at index n - 1; times
                // under 1 µs stay at index 0.
                return Math.Max(0, Convert.ToInt32(secValue * 1e6) - 1);
            }
            else
            {
                // Convert.ToInt32 rounds to the nearest index, halves to even; for 31e-6 s the log
                // is 0 and the index is 30. The result is not limited to 511, and ToString(int)
                // and ToCameraValues answer such indices with "" and false.
                return Convert.ToInt32(result + linearLimit);
            }
        }

        /// <summary>
        /// Returns the Index of the cam value
        /// </summary>
        /// <param name="baseValue"></param>
        /// <param name="counterValue"></param>
        /// <returns></returns>
        public int ToIndexValue(Byte baseValue, UInt32 counterValue)
        {
            double secValue = counterValue;
            // Each step that baseValue lies below Base_1s divides the counter by 10; for a base
            // three steps below Base_1s, counter 5 becomes 0.005 s. A base at or above Base_1s
            // leaves the counter as seconds.
            for (int i = 0; i < ((int)DXMEnums.ExposureBase.Base_1s - baseValue); i++)
                secValue = secValue / 10;

            return ToIndexValue(secValue);
        }

        public string ToString(int index)
        {
            if (index < 0 || index > 511)
                return "";

            return ToString(this.values[index]);
        }

        public string ToString(double val)
        {
            if (val < 0)
                return "";

            // Below 1 ms all three branches print whole microseconds. Above that the unit moves to
            // ms and then s, with two, one and then no decimals per decade: 0.0042 s shows as
            // "4.20 ms" and 42 s as "42.0 s".
            if (val < 1e-5)
            {
                return (val * 1e6).ToString("0 µs");
            }
            else if (val < 1e-4)
            {
                return (val * 1e6).ToString("0 µs");
            }
            else if (val < 1e-3)
            {
                return (val * 1e6).ToString("0 µs");
            }
            else if (val < 1e-2)
            {
                return (val * 1e3).ToString("0.00 ms");
            }
             else if (val < 1e-1)
             {
                 return (val * 1e3).ToString("0.0 ms");
             }
            else if (val < 1e0)
            {
                return (val * 1e3).ToString("0 ms");
            }
            else if (val < 1e1)
            {
                return val.ToString("0.00 s");
            }
            else if (val < 1e2)
            {
                return val.ToString("0.0 s");
            }
            
            return val.ToString("0 s");            
        }


        /// <summary>
        /// Getting the Camera Control Values from an LUT Index
        /// </summary>
        public bool ToCameraValues(int index, out Byte baseValue, out UInt32 counterValue, out bool freeRunning)
        {
            baseValue = 0;
            counterValue = 0;
            freeRunning = false;

            // An out-of-range index returns false with base, counter and freeRunning all left at
            // their zero values.
            if (index < 0 || index > 511)
                return false;

            // Times under 1 ms or steps past the sensor's standard index set freeRunning.
            if (this.values[index] < 1e-3 || 
                index > standardTimeValue)
            {
                freeRunning = true;
            }

            if (this.values[index] < 1e-3)
            {
                // In each branch the counter is the time scaled into the chosen base and rounded
                // by Convert.ToUInt32: 0.0042 s falls under 1e-2 and becomes Base_10µs with
                // counter 420.
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1µs);
                counterValue = Convert.ToUInt32(this.values[index] * 1e6);
                return true;
            }
            else if (this.values[index] < 1e-2)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_10µs);
                counterValue = Convert.ToUInt32(this.values[index] * 1e5);
                return true;
            }
            else if (this.values[index] < 1e-1)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_100µs);
                counterValue = Convert.ToUInt32(this.values[index] * 1e4);
                return true;
            }
            else if (this.values[index] < 1e0)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1ms);
                counterValue = Convert.ToUInt32(this.values[index] * 1e3);
                return true;
            }
            else if (this.values[index] < 1e1)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_10ms);
                counterValue = Convert.ToUInt32(this.values[index] * 1e2);
                return true;
            }

            else if (this.values[index] < 1e2)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_100ms);
                counterValue = Convert.ToUInt32(this.values[index] * 1e1);
                return true;
            }
            else if (this.values[index] < 1e3)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1s);
                counterValue = Convert.ToUInt32(this.values[index] * 1e0);
                return true;
            }
            else if (this.values[index] < 8192e0)
            {
                // From 1000 s up to 8192 s the counter stays in seconds. From 8192 s on the method
                // returns false, with freeRunning possibly already set above.
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1s);
                counterValue = Convert.ToUInt32(this.values[index] * 1e0);
                return true;
            }
            return false;

        }
        #endregion

    }
}
