/*
 * Holds the camera's readout area as a start/end rectangle and refreshes dependent geometry and
 * timing properties after it changes. The device-bound constructor reads the area from the device,
 * marks the property as format-changing and registers it with its control. A set stores the value,
 * then writes it to the device with the dynamic link released. UpdateDependentProperties then
 * re-reads domain, timing, exposure and image size from the device and re-bounds the measure
 * windows and line generators.
 */
using System;
using System.Collections.Generic;

using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    [Serializable()]
    public class ReadoutAreaProperty : KVL_Area
    {
        /// <summary>
        /// Not serialized; a deserialized instance has no device, so sets only store the value.
        /// </summary>
        [NonSerialized()]
        private DXMBaseControl baseCtrl = null;

        [NonSerialized()]
        private IDXMDevice2 device = null;

        /// <summary>
        /// Value-only instance without control or device.
        /// </summary>
        public ReadoutAreaProperty(KArea currentVal)
            :base("ReadoutArea", currentVal, true)
        { 
        }
        public ReadoutAreaProperty(KPosition min, KPosition max, KArea defaultVal, int stepSize, DXMBaseControl baseCtrl)
            : base("ReadoutArea", min, max, stepSize, defaultVal)
        {
            this.FormatChanging = true;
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
                        base.Current = device.ReadoutArea;
                    }
                    catch (NotImplementedException ex)
                    {
                        // Marks the area as unsupported so later sets return immediately; other
                        // read failures disable the property.
                        NotImplemented = true;
                        Logger.Write("ReadoutAreaProperty", ex.TargetSite.ToString() + ": " + ex.Message +" \n"+ ex.StackTrace, Logger.TYPE_WARNING);
                    }
                    catch (Exception ex)
                    {
                        Enabled = false;
                        Logger.Write("ReadoutAreaProperty", ex.TargetSite.ToString() + ": " + ex.Message +" \n"+ ex.StackTrace, Logger.TYPE_WARNING);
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
                    return;
                }
                else
                {
                    if (!this.Equals(value))
                    {
                        // Stored before the device write. What is written to the device is the
                        // stored base.Current, not value itself.
                        base.Current = value;

                        if (device != null)
                        {
                            // The dynamic link is released only for the device write and
                            // restored only if this call released it, also when the write fails.
                            bool unlinked = false;
                            try
                            {
                                if (baseCtrl.dynLinkControl != null)
                                {
                                    // A null dynLinkControl leaves unlinked false, so the finally
                                    // block does not relink.
                                    unlinked = baseCtrl.dynLinkControl.Unlink();
                                }
                                device.ReadoutArea = base.Current;

                                //Update dependent properties
                                UpdateDependentProperties();
                            }
                            catch (NotImplementedException ex)
                            {
                                // No failure of the write reaches the caller.
                                // NotImplementedException makes later sets no-ops, and any other
                                // exception disables the property. In both cases the new value
                                // stays stored and dependents are not refreshed.
                                NotImplemented = true;
                                Logger.Write("ReadoutAreaProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                            }
                            catch (Exception ex)
                            {
                                Enabled = false;
                                Logger.Write("ReadoutAreaProperty", ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_WARNING);
                            }
                            finally
                            {
                                if (unlinked && baseCtrl.dynLinkControl != null)
                                {
                                    baseCtrl.dynLinkControl.Link();
                                }
                            }
                        } //if
                    } //if
                } //if
            }
        }

        /// <summary>
        /// Re-reads from the device the domain entry at the ReadoutAreaIndexV15 current index, then
        /// readout time and time between frames. Exposure is re-read only in free-running parallel
        /// mode, and image size is read last.
        /// </summary>
        private void UpdateDependentProperties()
        {
            if (baseCtrl.ReadoutAreaDomain(Convert.ToInt32(DXMEnums.ReadoutAreaIndexV15.current)) != null)
            {
                baseCtrl.ReadoutAreaDomain(Convert.ToInt32(DXMEnums.ReadoutAreaIndexV15.current)).Current = device.get_ReadoutAreaDomain(Convert.ToInt32(DXMEnums.ReadoutAreaIndexV15.current));
            }

            if (baseCtrl.ReadoutTime != null)
            {
                baseCtrl.ReadoutTime.Current = device.ReadoutTime;
            }
            if (baseCtrl.TimeBetweenFrames != null)
            {
                baseCtrl.TimeBetweenFrames.Current = device.TimeBetweenFrames;
            }

            if (baseCtrl.ExposureMode.Current == (byte)DXMEnums.ExpMode.FreeRunningParallel)
            {
                if (baseCtrl.Exposure != null) baseCtrl.Exposure.Current = device.Exposure;
            }

            // Measure window bounds run from (0,0) to the size of baseCtrl.ReadoutArea.Current;
            // for example, an area from (100,50) to (740,530) gives a maximum of (640,480). Both
            // windows must exist for either to be updated.
            if (baseCtrl.MeasureWindow(0) != null && baseCtrl.MeasureWindow(1) != null)
            {
                KPosition posMin = new KPosition();
                posMin.x = 0;
                posMin.y = 0;
                baseCtrl.MeasureWindow(0).Min = posMin;
                baseCtrl.MeasureWindow(1).Min = posMin;

                KPosition posMax = new KPosition();
                posMax.x = baseCtrl.ReadoutArea.Current.end.x - baseCtrl.ReadoutArea.Current.start.x;
                posMax.y = baseCtrl.ReadoutArea.Current.end.y - baseCtrl.ReadoutArea.Current.start.y;
                baseCtrl.MeasureWindow(0).Max = posMax;
                baseCtrl.MeasureWindow(1).Max = posMax;
            }
            // Line generators get the same bounds from the same area, again only when both exist.
            if (baseCtrl.LineGeneratorPosition(0) != null && baseCtrl.LineGeneratorPosition(1) != null)
            {
                KPosition posMin = new KPosition();
                posMin.x = 0;
                posMin.y = 0;
                baseCtrl.LineGeneratorPosition(0).Min = posMin;
                baseCtrl.LineGeneratorPosition(1).Min = posMin;

                KPosition posMax = new KPosition();
                posMax.x = baseCtrl.ReadoutArea.Current.end.x - baseCtrl.ReadoutArea.Current.start.x;
                posMax.y = baseCtrl.ReadoutArea.Current.end.y - baseCtrl.ReadoutArea.Current.start.y;
                baseCtrl.LineGeneratorPosition(0).Max = posMax;
                baseCtrl.LineGeneratorPosition(1).Max = posMax;
            }

            if (baseCtrl.ImageSize != null)
            {
                baseCtrl.ImageSize.Current = device.ImageSize;
            }
        }

    }
}
