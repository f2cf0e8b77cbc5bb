/*
 * Holds the camera's color saturation as a byte with a minimum, maximum and step size. The
 * device-bound constructor reads the current saturation from the device and registers the property
 * with its control. The setter writes a changed value to the device first. It stores the value
 * locally only if that write succeeds or there is no device.
 */
using System;
using System.Collections.Generic;

using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    [Serializable()]
    public class ColorSaturationProperty : KVL_Byte
    {
        /// <summary>
        /// Not serialized; after deserialization device is null, so sets only change the local
        /// value.
        /// </summary>
        [NonSerialized()]
        private DXMBaseControl baseCtrl = null;

        [NonSerialized()]
        private IDXMDevice2 device = null;

        /// <summary>
        /// Value-only instance without control or device, so every new value is only stored
        /// locally.
        /// </summary>
        public ColorSaturationProperty(byte currentVal)
            : base("ColorSaturation", currentVal, true)
        {
        }
        public ColorSaturationProperty(byte minVal, byte maxVal, byte defaultVal, byte stepSize, DXMBaseControl baseCtrl)
            : base("ColorSaturation", minVal, maxVal, defaultVal, stepSize)
        {
            this.baseCtrl = baseCtrl;

            // A null control skips both the device read and the registration in propList.
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                //Device init
                if (device != null)
                {
                    try
                    {
                        base.Current = device.ColorSaturation;
                    }
                    catch (NotImplementedException ex)
                    {
                        // Once the device reports saturation as unimplemented, every later set
                        // returns without effect. Other read failures disable the property
                        // instead.
                        NotImplemented = true;
                        Logger.Write("ColorSaturationProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        Enabled = false;
                        Logger.Write("ColorSaturationProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                //Add to List
                baseCtrl.propList.Add(this);
            } //if
        }

        public override byte Current
        {
            set
            {
                if (NotImplemented)
                {
                    return;
                }
                else
                {
                    // A value that Equals reports as already held skips both the device write and
                    // the store.
                    if (!this.Equals(value))
                    {
                        if (device != null)
                        {
                            try
                            {
                                device.ColorSaturation = value;
                            }
                            catch (Exception ex)
                            {
                                if (ex is NotImplementedException)
                                {
                                    NotImplemented = true;
                                    Logger.Write("ColorSaturationProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                    // Leaves the local value unchanged and sets the flag, so later
                                    // sets return at once.
                                    return;
                                }
                                if (ex is ArgumentException)
                                {
                                    Logger.Write("ColorSaturationProperty", this.Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                    // The caller receives a new ArgumentException built from Name
                                    // and the rejected byte, with the device exception as
                                    // InnerException.
                                    throw new ArgumentException(this.Name + " Value out of range: " + value.ToString(), ex);
                                }
                                Logger.Write("ColorSaturationProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                // All other failures are logged and rethrown unchanged, which also
                                // skips the store.
                                throw;
                            }
                        } //if
                        // Stored after the device write; a failed write returns or is rethrown
                        // before this line, so a rejected value is not kept.
                        base.Current = value;
                    } //if
                } //if
            }
        }
    }
}
