/*
 * Represents the camera's horizontal and vertical binning and, when it changes, brings the
 * geometry-dependent properties back in step. The device-bound constructor reads the binning from
 * the device, marks the property as format-changing and registers it in the control's list. A set
 * first goes to the device with the dynamic link released. UpdateDependentProperties then re-reads
 * readout domains, readout area, image size and timing from the device. Only afterwards is the
 * value stored, and EnableDependentProperties then switches automatic exposure, gain, measure
 * window and line generator controls on or off.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    [Serializable()]
    public class BinningProperty : KVL_Binning
    {
        /// <summary>
        /// Not serialized. After deserialization both fields are null, so the setter only stores
        /// the value and EnableDependentProperties does nothing.
        /// </summary>
        [NonSerialized()]
        private DXMBaseControl baseCtrl = null;

        [NonSerialized()]
        private IDXMDevice2 device = null;

        /// <summary>
        /// Value-only instance with no control and no device.
        /// </summary>
        public BinningProperty(KBinningHV currentVal)
            : base("Binning", currentVal, true)
        { 
        }
        public BinningProperty(Type range, KBinningHV defaultVal, DXMBaseControl baseCtrl)
            : base("Binning", range, defaultVal)
        {
            // FormatChanging is set for every instance built with this constructor, even when
            // baseCtrl is null.
            this.FormatChanging = true;
            this.baseCtrl = baseCtrl;

            if (baseCtrl != null)
            {
                device = baseCtrl.dxm2Control;

                //Set Current Value
                if (device != null)
                {
                    try
                    {
                        // Only the device's current binning is read here; dependent properties are
                        // not refreshed at construction.
                        base.Current = device.Binning;
                    }
                    catch (NotImplementedException ex)
                    {
                        // Unsupported binning turns every later set into an immediate return. Any
                        // other read failure disables the property but still registers it.
                        NotImplemented = true;
                        Logger.Write("BinningProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        Enabled = false;
                        Logger.Write("BinningProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                    }
                }
                //Add to List
                baseCtrl.propList.Add(this);
            } //if
        }

        /// <summary>
        /// The device is written first and the local value afterwards, so dependent properties
        /// are recomputed from what the device reports.
        /// </summary>
        public override KBinningHV Current
        {
            set
            {
                if (NotImplemented)
                {
                    return;
                }
                else
                {
                    // Values that Equals reports as unchanged skip the device write, the store and
                    // the enable update.
                    if (!this.Equals(value))
                    {
                        if (device != null)
                        {
                            // The dynamic link is released while the format changes and
                            // restored only if this call released it, so an existing unlinked
                            // state is kept; it is restored also when the write fails.
                            bool unlinked = false;
                            try
                            {
                                if (baseCtrl.dynLinkControl != null)
                                {
                                    // A null dynLinkControl leaves unlinked false, so the finally
                                    // block does not relink.
                                    unlinked = baseCtrl.dynLinkControl.Unlink();
                                }
                                device.Binning = value;
                                
                                // Runs only after the device accepted the new binning, so the
                                // values it reads back already reflect that binning.
                                UpdateDependentProperties();
                            }
                            catch (Exception ex)
                            {
                                if (ex is NotImplementedException)
                                {
                                    NotImplemented = true;
                                    Logger.Write("BinningProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                    // Returning here skips the store below, so the property keeps
                                    // its old value and the enable state is not recomputed.
                                    return;
                                }
                                if (ex is ArgumentException)
                                {
                                    Logger.Write("BinningProperty", this.Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                    // The device exception is kept as InnerException, and the
                                    // finally block still relinks before the caller sees the new
                                    // exception.
                                    throw new ArgumentException(this.Name + " Value out of range: " + value.ToString(), ex);
                                }
                                if (!(ex is NotImplementedException))
                                {
                                    Logger.Write("BinningProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                                    throw;
                                }
                            }
                            finally
                            {
                                if (unlinked && baseCtrl.dynLinkControl != null)
                                {
                                    baseCtrl.dynLinkControl.Link();
                                }
                            }
                        } //if
                        // Stored after the device write. A failed write returns or is rethrown
                        // before this line, so the rejected value is not stored.
                        base.Current = value;

                        // Runs after the store and reads baseCtrl.Binning.Current rather than
                        // value. It also runs when there is no device, so the enable state follows
                        // a binning that was only stored locally.
                        EnableDependentProperties();
                    } //if
                } //if
            }
        }

        /// <summary>
        /// Refreshes from the device in a fixed order: exposure, then the min, max and active
        /// readout domains, then the line generator and measure window bounds taken from the active
        /// domain, then the readout area, and finally image size, readout time and time between
        /// frames.
        /// </summary>
        private void UpdateDependentProperties()
        {
            // Exposure is re-read only in free-running parallel mode.
            if (baseCtrl.ExposureMode.Current == (byte)DXMEnums.ExpMode.FreeRunningParallel)
            {
                if (baseCtrl.Exposure != null) baseCtrl.Exposure.Current = device.Exposure;
            }

            if (baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.min) != null)
            {
                baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.min).Current = device.get_ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.min);
            }
            if (baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.max) != null)
            {
                baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.max).Current = device.get_ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.max);
            }
            if (baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.active) != null)
            {
                baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.active).Current = device.get_ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.active);

                //Compute Area on mismatch
                KArea area = baseCtrl.ReadoutAreaDomain((int)DXMEnums.ReadoutAreaIndexV20.active).Current;

                // Both line generators get the same bounds: minimum (0,0) and maximum equal to the
                // active area's size. For start (8,4) and end (648,484) the maximum is (640,480).
                if (baseCtrl.LineGeneratorPosition(0) != null && baseCtrl.LineGeneratorPosition(1) != null)
                {
                    KPosition posMin = new KPosition();
                    posMin.x = 0;
                    posMin.y = 0;
                    baseCtrl.LineGeneratorPosition(0).Min = posMin;
                    baseCtrl.LineGeneratorPosition(1).Min = posMin;

                    KPosition posMax = new KPosition();
                    posMax.x = area.end.x - area.start.x;
                    posMax.y = area.end.y - area.start.y;
                    baseCtrl.LineGeneratorPosition(0).Max = posMax;
                    baseCtrl.LineGeneratorPosition(1).Max = posMax;
                }
                // Measure windows get exactly the same bounds as the line generators, from the
                // same active area and only when both windows exist.
                if (baseCtrl.MeasureWindow(0) != null && baseCtrl.MeasureWindow(1) != null)
                {
                    KPosition posMin = new KPosition();
                    posMin.x = 0;
                    posMin.y = 0;
                    baseCtrl.MeasureWindow(0).Min = posMin;
                    baseCtrl.MeasureWindow(1).Min = posMin;

                    KPosition posMax = new KPosition();
                    posMax.x = area.end.x - area.start.x;
                    posMax.y = area.end.y - area.start.y;
                    baseCtrl.MeasureWindow(0).Max = posMax;
                    baseCtrl.MeasureWindow(1).Max = posMax;
                }
                
                if (baseCtrl.ReadoutArea != null)
                {
                    // The readout area is first taken from the device and then replaced below by
                    // the active domain area, so the final value is the active domain, adjusted in
                    // the case tested next.
                    baseCtrl.ReadoutArea.Current = device.ReadoutArea;

                    // Applies only when the device name contains "fw" in any letter case, the
                    // camera is a color camera and the function model version is 2.0 to 2.2. The
                    // local area is then narrowed, for example start (0,0) and end (1280,960)
                    // become start (2,0) and end (1278,956). The line generator and measure window
                    // bounds above were already computed from the unadjusted area.
                    if (baseCtrl.DeviceName.Current.ToLower().Contains("fw") && baseCtrl.IsColorCamera &&
                        baseCtrl.FunctionModelVersion.Current.major == 2 && baseCtrl.FunctionModelVersion.Current.minor <= 2)
                    {//bugfix
                        area.start.x += 2;
                        area.end.x   -= 2;
                        area.end.y   -= 4;
                    }

                    baseCtrl.ReadoutArea.Current = area;
                } //if
            } //if

            // Image size and both timing values are copied straight from the device after the
            // binning change.
            if (baseCtrl.ImageSize != null)
            {
                baseCtrl.ImageSize.Current = device.ImageSize;
            }
            if (baseCtrl.ReadoutTime != null)
            {
                baseCtrl.ReadoutTime.Current = device.ReadoutTime;
            }
            if (baseCtrl.TimeBetweenFrames != null)
            {
                baseCtrl.TimeBetweenFrames.Current = device.TimeBetweenFrames;
            }
        }

        /// <summary>
        /// Acts only for a color camera with both Binning and ColorCoding present; otherwise every
        /// dependent Enabled flag is left as it was.
        /// </summary>
        private void EnableDependentProperties()
        {
            if (baseCtrl != null && baseCtrl.IsColorCamera && baseCtrl.Binning != null && baseCtrl.ColorCoding != null)
            {
                // Both directions must equal binning1x; any other combination, even with only one
                // direction differing, takes the else branch.
                if (baseCtrl.Binning.Current.hBinning == Convert.ToByte(DXMEnums.BinningColorV21.binning1x) &&
                    baseCtrl.Binning.Current.vBinning == Convert.ToByte(DXMEnums.BinningColorV21.binning1x))
                {
                    if (baseCtrl.AET != null) baseCtrl.AET.Enabled = true;
                    if (baseCtrl.AGC != null) baseCtrl.AGC.Enabled = true;
                    if (baseCtrl.AutomaticLevel != null)
                    {
                        // AutomaticLevel is enabled only while AET or AGC is currently on.
                        if (baseCtrl.AET.Current || baseCtrl.AGC.Current) baseCtrl.AutomaticLevel.Enabled = true;
                        else baseCtrl.AutomaticLevel.Enabled = false;
                    }

                    if (baseCtrl.MeasureWindow(0) != null) baseCtrl.MeasureWindow(0).Enabled = true;
                    if (baseCtrl.MeasureWindow(1) != null) baseCtrl.MeasureWindow(1).Enabled = true;
                    if (baseCtrl.ShowMeasureFrame != null) baseCtrl.ShowMeasureFrame.Enabled = true;

                    if (baseCtrl.LineGeneratorPosition(0) != null) baseCtrl.LineGeneratorPosition(0).Enabled = true;
                    if (baseCtrl.LineGeneratorShow(0) != null) baseCtrl.LineGeneratorShow(0).Enabled = true;
                    if (baseCtrl.LineGeneratorStyle(0) != null) baseCtrl.LineGeneratorStyle(0).Enabled = true;
                    if (baseCtrl.LineGeneratorPosition(1) != null) baseCtrl.LineGeneratorPosition(1).Enabled = true;
                    if (baseCtrl.LineGeneratorShow(1) != null) baseCtrl.LineGeneratorShow(1).Enabled = true;
                    if (baseCtrl.LineGeneratorStyle(1) != null) baseCtrl.LineGeneratorStyle(1).Enabled = true;
                    if (baseCtrl.LineGeneratorSize != null) baseCtrl.LineGeneratorSize.Enabled = true;
                }
                else
                {
                    if (baseCtrl.AET != null)
                    {
                        // Unlike the 1x branch, this branch also sets AET and AGC Current to
                        // false. Returning to 1x binning re-enables them but leaves them switched
                        // off.
                        baseCtrl.AET.Current = false;
                        baseCtrl.AET.Enabled = false;
                    }
                    if (baseCtrl.AGC != null)
                    {
                        baseCtrl.AGC.Current = false;
                        baseCtrl.AGC.Enabled = false;
                    }
                    if (baseCtrl.AutomaticLevel != null)
                    {
                        // AutomaticLevel is disabled regardless of the current AET and AGC values.
                        baseCtrl.AutomaticLevel.Enabled = false;
                    }

                    if (baseCtrl.MeasureWindow(0) != null) baseCtrl.MeasureWindow(0).Enabled = false;
                    if (baseCtrl.MeasureWindow(1) != null) baseCtrl.MeasureWindow(1).Enabled = false;
                    if (baseCtrl.ShowMeasureFrame != null) baseCtrl.ShowMeasureFrame.Enabled = false;

                    if (baseCtrl.LineGeneratorPosition(0) != null) baseCtrl.LineGeneratorPosition(0).Enabled = false;
                    if (baseCtrl.LineGeneratorShow(0) != null) baseCtrl.LineGeneratorShow(0).Enabled = false;
                    if (baseCtrl.LineGeneratorStyle(0) != null) baseCtrl.LineGeneratorStyle(0).Enabled = false;
                    if (baseCtrl.LineGeneratorPosition(1) != null) baseCtrl.LineGeneratorPosition(1).Enabled = false;
                    if (baseCtrl.LineGeneratorShow(1) != null) baseCtrl.LineGeneratorShow(1).Enabled = false;
                    if (baseCtrl.LineGeneratorStyle(1) != null) baseCtrl.LineGeneratorStyle(1).Enabled = false;
                    if (baseCtrl.LineGeneratorSize != null) baseCtrl.LineGeneratorSize.Enabled = false;
                }
            }
        }
    }
}
