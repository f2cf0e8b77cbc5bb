/*
 * Holds one entry of the device's readout area domain, chosen by an index, as an area value. The
 * device-bound constructor reads that entry from the device and registers the property with its
 * control. The setter never writes to the device; it only stores the value, so the held area
 * changes only through assignments to Current.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.GUIControls.SpecialControls;


namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    [Serializable()]
    public class ReadoutAreaDomainProperty : KVL_Area
    {
        [NonSerialized()]
        private DXMBaseControl baseCtrl = null;

        [NonSerialized()]
        private IDXMDevice2 device = null;

        /// <summary>
        /// Index passed to get_ReadoutAreaDomain at construction. It is serialized, stays fixed for
        /// the instance and is exposed through Index.
        /// </summary>
        private int index;

        /// <summary>
        /// Value-only instance; the index is still kept so Index reports which entry the value is
        /// for.
        /// </summary>
        public ReadoutAreaDomainProperty(int index, KArea currentVal)
            :base("ReadoutAreaDomain", currentVal, true)
        {
            this.index = index;
        }
        /// <summary>
        /// Only a step size is passed to the base type here, with no minimum, maximum or default.
        /// </summary>
        public ReadoutAreaDomainProperty(int index, int stepSize, DXMBaseControl baseCtrl)
            : base("ReadoutAreaDomain", stepSize)
        {
            this.index = index;

            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                //Device init
                if (device != null)
                {
                    try
                    {
                        base.Current = device.get_ReadoutAreaDomain(index);
                    }
                    catch (NotImplementedException ex)
                    {
                        NotImplemented = true;
                        Logger.Write("ReadoutAreaDomainProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        Enabled = false;
                        Logger.Write("ReadoutAreaDomainProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                //Add to List
                baseCtrl.propList.Add(this);
            } //if
        }

        public override KArea Current
        {
            set
            {
                if (NotImplemented)
                {
                    // After the device reported the domain as unimplemented, assignments are
                    // ignored and the value stays as it was.
                    return;
                }
                else
                {
                    if (!this.Equals(value))
                    {
                        base.Current = value;
                    } //if
                } //if
            }
        }

        public int Index
        {
            get
            {
                return index;
            }
        }
    }
}
