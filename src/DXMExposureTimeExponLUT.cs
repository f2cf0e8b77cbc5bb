/*
 * Builds a 512-entry table of exposure times spaced evenly on a logarithmic scale from 1 µs to 200
 * s, and converts between table indices, seconds, display text and a camera's base-plus-counter
 * encoding. The constructor fills the table and derives the pixel clock period and the readout
 * time. Both ToIndexValue overloads invert the same log formula, and ToCameraValues splits a table
 * entry back into a base code and a counter. ReadoutTime and TriggerMode feed into ToCameraValues
 * to decide its free-running flag.
 */
using System;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    #region DXMExposureTimeExponLUT
    public class DXMExposureTimeExponLUT
    {
        /// <summary>
        /// Filled once by the constructor; the indexer, ToString(int) and ToCameraValues only read
        /// it.
        /// </summary>
        double[] values;    //Unit: sec (Double)
        double readoutTime; //Unit: sec (Double)
        /// <summary>
        /// Despite the unit note, holds seconds per clock tick, the reciprocal of the constructor's
        /// pixelClockValue.
        /// </summary>
        double pixelClock;  //Unit: s (Double)
        /// <summary>
        /// When set, ToCameraValues reports every exposure as free running.
        /// </summary>
        bool triggerMode = false;  //true: triggermodus aktiv

        double minExposureTime = 0.000001;   //Unit: sec (Double) - 1µs
        double maxExposureTime = 200;        //Unit: sec (Double) - 200s
        int nExposureTimeSteps = 512;        //Unit: Schritte (Int32)

        #region CONSTRUCTORS
        public DXMExposureTimeExponLUT(uint pixelClockValue, uint readoutTimeValue)
        {
            // Example: a pixelClockValue of 40000000 gives a 25 ns tick, and a readoutTimeValue of
            // 1000000 ticks then gives 0.025 s.
            pixelClock = 1.0/pixelClockValue;
            readoutTime = readoutTimeValue * pixelClock;

            values = new double[nExposureTimeSteps];

            double lntimemin = Math.Log(minExposureTime);  
            // Step in ln(seconds) between neighbouring entries: (ln 200 − ln 0.000001) / 511 ≈
            // 0.0374, so each entry is about 3.8 % longer than the one before.
            double slope = (Math.Log(maxExposureTime)-lntimemin)/Convert.ToDouble(nExposureTimeSteps-1);                
            for(int i=0; i<nExposureTimeSteps; i++)
            {
                // values[0] is 1 µs and values[511] is 200 s; ToIndexValue inverts this same
                // formula.
                values[i] = Math.Exp(slope*Convert.ToDouble(i) + lntimemin);
            }
        }
        #endregion
        public int ToIndexValue(double secValue)
        {
            double lntimemin = Math.Log(minExposureTime);
            double slope = (Math.Log(maxExposureTime) - lntimemin) / Convert.ToDouble(nExposureTimeSteps - 1);
            // Convert.ToInt32 rounds to the nearest index; example: 0.001 s gives (−6.908 +
            // 13.816) / 0.0374 ≈ 184.7, so index 185, whose entry is about 1.012 ms.
            int indexValue = Convert.ToInt32((Math.Log(secValue) - lntimemin) / slope);
            if (indexValue < 0) return 0;
            // When the requested time is at or below the readout time but rounding landed on an
            // entry above it, the index steps back one so the result does not cross the readout
            // time.
            if (secValue <= readoutTime && values[indexValue] > readoutTime) return indexValue - 1;
            return indexValue;
        }

        public int ToIndexValue(byte baseValue, uint counterValue)
        {
            // A pixel-clock count of zero is raised to one tick so the seconds value passed on is
            // not zero.
            if (baseValue == (byte)DXMEnums.ExposureBase.Base_PixelClock && counterValue == 0) counterValue = 1;
            double secValue = Convert.ToDouble(counterValue);
            // A base not listed leaves the counter read as plain seconds. Example: Base_1ms with
            // counter 5 gives 0.005 s.
            switch (Convert.ToInt32(baseValue))
            {
                case (int)DXMEnums.ExposureBase.Base_PixelClock: secValue *= pixelClock;
                    break;
                case (int)DXMEnums.ExposureBase.Base_1µs: secValue *= 0.000001;
                    break;
                case (int)DXMEnums.ExposureBase.Base_10µs: secValue *= 0.00001;
                    break;
                case (int)DXMEnums.ExposureBase.Base_100µs: secValue *= 0.0001;
                    break;
                case (int)DXMEnums.ExposureBase.Base_1ms: secValue *= 0.001;
                    break;
                case (int)DXMEnums.ExposureBase.Base_10ms: secValue *= 0.01;
                    break;
                case (int)DXMEnums.ExposureBase.Base_100ms: secValue *= 0.1;
                    break;
                case (int)DXMEnums.ExposureBase.Base_1s: secValue *= 1;
                    break;
            }
            return ToIndexValue(secValue);
        }

        #region PROPERTIES
        public double this[int index]
        {
            get
            {
                // Out-of-range indices are clamped to the first or last entry instead of throwing.
                index = System.Math.Max(0, index);
                index = System.Math.Min(index, values.Length - 1);
                return values[index];
            }
        }

        public double ReadoutTime
        {
            get { return readoutTime; }
            // Values outside 1 µs to 200 s are ignored and the previous readout time is kept.
            set { if (value >= minExposureTime && value <= maxExposureTime) readoutTime = value; }
        }
        public string ToString(int index)
        {
            if (index < 0 || index > 511) return "";
            return ToString(values[index]);
        }
        #endregion

        #region PUBLIC METHODS
        public string ToString(double val)
        {
            if (val < 0) return "";
            // Below 1 ms the text is whole microseconds, e.g. 0.0005 gives "500 µs"; above that
            // each decade drops one decimal, e.g. 0.0025 gives "2.50 ms" and 25 gives "25.0 s".
            if (val < 0.00001)
            {
                return (val * 1000000.0).ToString("0 µs");
            }
            if (val < 0.0001)
            {
                return (val * 1000000.0).ToString("0 µs");
            }
            if (val < 0.001)
            {
                return (val * 1000000.0).ToString("0 µs");
            }
            if (val < 0.01)
            {
                return (val * 1000.0).ToString("0.00 ms");
            }
            if (val < 0.1)
            {
                return (val * 1000.0).ToString("0.0 ms");
            }
            if (val < 1)
            {
                return (val * 1000.0).ToString("0 ms");
            }
            if (val < 10)
            {
                return val.ToString("0.00 s");
            }
            if (val < 100)
            {
                return val.ToString("0.0 s");
            }
            return val.ToString("0 s");
        }

        public bool ToCameraValues(int index, out byte baseValue, out uint counterValue,out bool freeRunning)
        {
            baseValue = 0;
            counterValue = 0;
            freeRunning = false;

            if (index < 0 || index > nExposureTimeSteps - 1) return false;
            // Free running is flagged for times under 1 ms, for indices past the one ToIndexValue
            // returns for the readout time, or whenever trigger mode is on.
            if (values[index] < 0.001 || index > this.ToIndexValue(this.readoutTime) || this.triggerMode) freeRunning = true;

            // Each branch picks the base one decade below the value so the counter lands between
            // 100 and 1000, or between 1 and 1000 for the µs base; example: 0.0025 s gives
            // Base_10µs and counter 250.
            if (values[index] < 0.001)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1µs);
                counterValue = Convert.ToUInt32(values[index] * 1000000.0);
                return true;
            }

            if (values[index] < 0.01)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_10µs);
                counterValue = Convert.ToUInt32(values[index] * 100000.0);
                return true;
            }
            if (values[index] < 0.1)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_100µs);
                counterValue = Convert.ToUInt32(values[index] * 10000.0);
                return true;
            }
            if (values[index] < 1)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1ms);
                counterValue = Convert.ToUInt32(values[index] * 1000.0);
                return true;
            }
            if (values[index] < 10)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_10ms);
                counterValue = Convert.ToUInt32(values[index] * 100.0);
                return true;
            }
            if (values[index] < 100)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_100ms);
                counterValue = Convert.ToUInt32(values[index] * 10.0);
                return true;
            }
            if (values[index] < 1000)
            {
                baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1s);
                counterValue = Convert.ToUInt32(values[index] * 1.0);
                return true;
            }
            baseValue = Convert.ToByte(DXMEnums.ExposureBase.Base_1s);
            counterValue = Convert.ToUInt32(values[index] * 1.0);
            return true;
        }
        public bool TriggerMode
        {
            get { return triggerMode; }
            set { triggerMode = value; }
        }
        #endregion
    }

    #endregion
}
