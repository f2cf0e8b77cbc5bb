/*
 * Holds an exposure-time lookup table for one camera plus eight stored table indices, with the
 * sensor type chosen from the device name. The constructor builds the table, seeds every slot with
 * the table's StandardTimeValue and selects no slot. ExpTimeLUTArray then reads or writes the slot
 * chosen by ExpTimeLUTIndex.
 */
using System;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    public class DXMExposureTimeLinExponControl
    {
        #region data members

        DXM_SENSORTYPES sensorType;
        DXMExposureTimeLinExponLUT      dxmExpTime;

        uint expTimeLUTCurrent;
        uint[] expTimeLUTArray;
        int expTimeLUTIndex;

        #endregion

        #region constructors
        
        public DXMExposureTimeLinExponControl(string deviceName)
        {

            // The checks run in this order and the first match wins, so a name containing both
            // "205" and "100" gives ICX205. A name matching none leaves sensorType at the enum's
            // default value.
            if (deviceName.Contains("205"))
            {
                this.sensorType = DXM_SENSORTYPES.DXM_ST_SONY_ICX205;
            }
            else if (deviceName.Contains("285"))
            {
                this.sensorType = DXM_SENSORTYPES.DXM_ST_SONY_ICX285;
            }
            else if (deviceName.Contains("274"))
            {
                this.sensorType = DXM_SENSORTYPES.DXM_ST_SONY_ICX274;
            }
            else if (deviceName.Contains("100"))
            {
                this.sensorType = DXM_SENSORTYPES.DXM_ST_KODAK_KAI1020;
            }

            dxmExpTime = new DXMExposureTimeLinExponLUT(sensorType);

            expTimeLUTArray = new uint[8];
            for (int i = 0; i < 8; i++)
            {
                expTimeLUTArray[i] = (uint)dxmExpTime.StandardTimeValue;
            }
            // -1 means no slot is selected; the slots that exist are 0 to 7.
            expTimeLUTIndex = -1;
        }

        #endregion

        #region properties

        public DXMExposureTimeLinExponLUT ExpTimeLUT
        {
            get { return dxmExpTime; }
        }

        public int ExpTimeLUTIndex
        {
            get { return expTimeLUTIndex; }
            set { this.expTimeLUTIndex = value; }
        }

        public uint ExpTimeLUTCurrent
        {
            get { return expTimeLUTCurrent; }
            set { expTimeLUTCurrent = value; }
        }

        public uint ExpTimeLUTArray
        {
            get 
            {
                // With no slot selected, reads return ExpTimeLUTCurrent and writes are dropped, so
                // ExpTimeLUTIndex must be set before this property is used as a slot.
                if (expTimeLUTIndex >= 0)
                    return expTimeLUTArray[expTimeLUTIndex];
                else
                    return expTimeLUTCurrent;
            }
            set 
            {
                if(expTimeLUTIndex >= 0)
                    expTimeLUTArray[expTimeLUTIndex] = value; 
            }
        }

        #endregion
    }
}
