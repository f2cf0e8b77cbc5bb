/*
 * Mirrors the camera's automatic white-set mode as a byte enum property and keeps the RGB color
 * balance property's enabled state in step with it. The device-bound constructor reads the current
 * mode from the device and registers the property in the control's list. The setter writes changes
 * back to the device. The initial read and each successful write both call
 * UpdateDependentProperties, which enables or disables color balance according to the mode.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.GUIControls.SpecialControls;


namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    [Serializable()]
    public class AutoWhitesetProperty : KVL_Enum
    {
        /// <summary>
        /// Not serialized, so a deserialized instance has no control or device, and its setter only
        /// stores values locally.
        /// </summary>
        [NonSerialized()]
        private DXMBaseControl baseCtrl = null;

        [NonSerialized()]
        private IDXMDevice2 device = null;

        /// <summary>
        /// Builds a value-only instance: baseCtrl and device stay null, so setting Current never
        /// reaches a device and never touches color balance.
        /// </summary>
        public AutoWhitesetProperty(byte currentVal)
            : base("AutoWhiteset", currentVal, true)
        { 
        }
        public AutoWhitesetProperty(Type range, byte defaultVal, DXMBaseControl baseCtrl)
            : base("AutoWhiteset", range, defaultVal)
        {
            this.baseCtrl = baseCtrl;

            // With a null control nothing is read or registered. With a control but no device, the
            // property is still added to propList without a device read.
            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;
                //Set Current Value
                if (device != null)
                {
                    try
                    {
                        base.Current = device.AutoWhiteset;

                        UpdateDependentProperties(Current);
                    }
                    catch (NotImplementedException ex)
                    {
                        // A NotImplementedException marks the feature as unsupported, and every
                        // later Current set then returns at once. Any other failure only disables
                        // the property.
                        NotImplemented = true;
                        Logger.Write("AutoWhitesetProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        Enabled = false;
                        Logger.Write("AutoWhitesetProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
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
                    // A value that Equals reports as already held is ignored, so neither a device
                    // call nor a dependent update happens.
                    if (!this.Equals(value))
                    {
                        // Stored before the device write, so the local value keeps the new byte
                        // even if the write then throws.
                        base.Current = value;

                        if (device != null)
                        {
                            try
                            {
                                device.AutoWhiteset = value;

                                UpdateDependentProperties(Current);
                            }
                            catch (Exception ex)
                            {
                                if (ex is NotImplementedException)
                                {
                                    NotImplemented = true;
                                    Logger.Write("AutoWhitesetProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                }
                                if (ex is ArgumentException)
                                {
                                    Logger.Write("AutoWhitesetProperty", this.Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                    throw new ArgumentException(this.Name + " Value out of range: " + value.ToString(), ex);
                                }
                            }
                        } //if
                    } //if
                } //if
            }
        }

        /// <summary>
        /// Only Push and Off change anything: Push disables color balance and Off enables it, while
        /// any other mode leaves its Enabled flag as it is. Callers reach this only with a non-null
        /// device, and device is set only from a non-null baseCtrl.
        /// </summary>
        private void UpdateDependentProperties(byte value)
        {
            //Update color balance
            if (baseCtrl.ColorBalanceRGB != null)
            {
                if (value == Convert.ToByte(DXMEnums.WhitesetMode.Push))
                {
                    baseCtrl.ColorBalanceRGB.Enabled = false;
                }
                else if (value == Convert.ToByte(DXMEnums.WhitesetMode.Off))
                {
                    baseCtrl.ColorBalanceRGB.Enabled = true;
                } //if
            } //if
        }
    }
}
