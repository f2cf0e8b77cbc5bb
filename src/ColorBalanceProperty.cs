/*
 * Holds the RGB color balance as a ranged property bound to the camera. The device-bound
 * constructor reads the current balance from the device and registers the property with its
 * control. The setter writes a changed value to the device before storing it locally. While
 * UpdateMode is on, only the local value changes.
 */
using System;
using System.Collections.Generic;

using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    [Serializable()]
    public class ColorBalanceProperty : KVL_RGB
    {
        /// <summary>
        /// Not serialized, so after deserialization device is null and every set is stored locally
        /// only.
        /// </summary>
        [NonSerialized()]
        private DXMBaseControl baseCtrl = null;

        [NonSerialized()]
        private IDXMDevice2 device = null;

        /// <summary>
        /// Value-only instance: no control, no device and no registration.
        /// </summary>
        public ColorBalanceProperty(KRgb currentVal)
            : base("ColorBalanceRGB", currentVal, true)
        {  
        }
        public ColorBalanceProperty(KRgb minVal, KRgb maxVal, KRgb defaultVal, DXMBaseControl baseCtrl)
            : base("ColorBalanceRGB", minVal, maxVal, defaultVal)
        {
            this.baseCtrl = baseCtrl;

            // Without a control, nothing is read from a device and nothing is registered in
            // propList.
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;

                //Set Current Value
                if (device != null)
                {
                    try
                    {
                        base.Current = device.ColorBalanceRGB;
                    }
                    catch (NotImplementedException ex)
                    {
                        // Unsupported color balance turns all later sets into no-ops; other read
                        // failures only disable the property.
                        NotImplemented = true;
                        Logger.Write("ColorBalanceProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        Enabled = false;
                        Logger.Write("ColorBalanceProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                //Add to List
                baseCtrl.propList.Add(this);
            } //if
        }

        public override KRgb Current
        {
            set
            {
                if (NotImplemented)
                {
                    return;
                }
                else
                {
                    if (!this.Equals(value))
                    {
                        // With UpdateMode on, or with no device, the device write is skipped and
                        // the new value is only stored locally.
                        if (device != null && !UpdateMode)
                        {
                            try
                            {
                                device.ColorBalanceRGB = value;
                            }
                            catch (Exception ex)
                            {
                                if (ex is NotImplementedException)
                                {
                                    NotImplemented = true;
                                    Logger.Write("ColorBalanceProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                    // Returns before the store, so an unsupported write leaves the
                                    // local value unchanged.
                                    return;
                                }
                                if (ex is ArgumentException)
                                {
                                    Logger.Write("ColorBalanceProperty", this.Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                    // Out-of-range values reach the caller as a new
                                    // ArgumentException built from Name and the value, with the
                                    // device exception inside.
                                    throw new ArgumentException(this.Name + " Value out of range: " + value.ToString(), ex);
                                }
                                if (!(ex is NotImplementedException))
                                {
                                    Logger.Write("ColorBalanceProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                    // Any other failure is logged and rethrown as is, which also
                                    // skips the store.
                                    throw;
                                }
                            }
                        } //if
                        // Stored after the device attempt, so a rejected or failed write leaves
                        // it unchanged.
                        base.Current = value;
                    } //if
                } //if
            }
        }
    }
}
