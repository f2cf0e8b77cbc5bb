using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Wraps the camera's exposure mode. Modes 1 and 2 run free, 3 and 4 enable the Trigger
    /// property, so a change across that boundary needs special handling on write.
    /// </summary>
    [Serializable]
	public class ExposureModeProperty : KVL_Enum
	{
        /// <summary>
        /// Device links are not serialized; an instance restored from a stream has no baseCtrl or
        /// device until it is rebuilt with the device constructor.
        /// </summary>
        [NonSerialized] private DXMBaseControl baseCtrl;        
        [NonSerialized] private IDXMDevice2 device;

        /// <summary>
        /// ctor with current value only. Just sets the internal values without accessing the device
        /// </summary>
        /// <param name="currentVal">current value</param>
        public ExposureModeProperty(byte currentVal)
            : base("ExposureMode", currentVal, true)
        {
        }
        
		/// <summary>
		/// ctor sets all internal members & retrieves the current value from the device
		/// </summary>
		/// <param name="range"></param>
		/// <param name="defaultVal"></param>
		/// <param name="baseCtrl"></param>
		public ExposureModeProperty(Type range, byte defaultVal, DXMBaseControl baseCtrl)
			: base("ExposureMode", range, defaultVal)
		{
            // FormatChanging is set because a mode change alters readout time, frame timing and
            // image size.
            FormatChanging = true;
			this.baseCtrl = baseCtrl;
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
                        // Reading from the device also refreshes dependent values so they match
                        // the mode found at startup.
                        base.Current = device.ExposureMode;
                        UpdateDependentProperties();
					}
					catch (NotImplementedException e)
					{
						// NotImplemented makes every later set a no-op; any other failure only
						// disables the property.
						NotImplemented = true;
						Logger.Write("ExposureModeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
					catch (Exception e)
					{
						Enabled = false;
						Logger.Write("ExposureModeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
				}

                // The property registers itself even when the device is missing or the read
                // failed.
                baseCtrl.propList.Add(this);
			}
		}

		/// <summary>
		/// sets the device and the internal current value
		/// </summary>
        public override byte Current
        {
            set
            {
                if (NotImplemented)
                    return;

				if (!Equals(value))
				{
                    // Saved before the write so the triggered state before and after can be
                    // compared.
                    byte oldVal = Current;  // keep the old value

                    // For a signing camera the cached value is only updated after the device
                    // accepted the write; otherwise it is updated first and stays changed even if
                    // the write throws.
                    if (baseCtrl == null || !baseCtrl.IsSigningCamera)
                        base.Current = value;

					if (device != null)
					{
                        bool reLink = false;
						try
						{
                            bool oldIsFreeRunning = (oldVal == (byte)DXMEnums.ExpMode.FreeRunningParallel || oldVal == (byte)DXMEnums.ExpMode.FreeRunningSequential);
                            bool newIsFreeRunning = (value == (byte)DXMEnums.ExpMode.FreeRunningParallel || value == (byte)DXMEnums.ExpMode.FreeRunningSequential);
                            // True only when the change crosses between free-running (1, 2) and
                            // other modes, for example 1 to 3; 1 to 2 keeps the link.
                            bool freeRunningChanges = !(oldIsFreeRunning == newIsFreeRunning);

                            if (freeRunningChanges && (baseCtrl.dynLinkControl != null))
                            {
                                // Unlink returns whether a link existed, so only an existing link
                                // is restored afterwards, also when the write fails.
                                reLink = baseCtrl.dynLinkControl.Unlink();
                            }

							device.ExposureMode = value;
                            // Stored before the dependent update, which sets Trigger from the
                            // new mode.
                            if (baseCtrl.IsSigningCamera)
                                base.Current = value;
                            UpdateDependentProperties();

                            if (freeRunningChanges)
                            {
                                // Waits one readout in milliseconds before relinking, e.g.
                                // ReadoutTime 40000 at PixelClock 20000000 gives 2 ms; the
                                // fraction is truncated by the int cast.
                                double waitTime = (((double)baseCtrl.ReadoutTime.Current) / ((double)baseCtrl.PixelClock.Current) * 1000.0);
                                System.Threading.Thread.Sleep((int)waitTime);
                            }
						}
						catch (Exception e)
						{
							// A NotImplementedException is logged, marks the property, and is
							// still rethrown below.
							if (e is NotImplementedException)
							{
                                Logger.Write("ExposureModeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
								NotImplemented = true;
							}
							if (e is ArgumentException)
							{
                                Logger.Write("ExposureModeProperty", Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                // Out-of-range values are rethrown with the property name and
                                // value, keeping the device error as inner exception.
                                throw new ArgumentException(Name + " Value out of range: " + value.ToString(), e);
							}
                            Logger.Write("ExposureModeProperty", e.TargetSite.ToString()+": "+e.Message+ " \n" + e.StackTrace, Logger.TYPE_ERROR);
                            throw;
						}
						finally
						{
                            if (reLink && (baseCtrl.dynLinkControl != null))
                            {
                                baseCtrl.dynLinkControl.Link();
                            }
						}
					}
				}
			}
		}

        /// <summary>
        /// Reloads values that depend on the exposure mode from the device and sets whether Trigger
        /// may be used; modes outside 1 to 4 leave Trigger's Enabled unchanged.
        /// </summary>
        private void UpdateDependentProperties()
        {
            if (baseCtrl.Exposure != null)
                baseCtrl.Exposure.Current = baseCtrl.dxm2Control.Exposure;

            if (baseCtrl.ReadoutTime != null)
                baseCtrl.ReadoutTime.Current = device.ReadoutTime;

            if (baseCtrl.TimeBetweenFrames != null)
                baseCtrl.TimeBetweenFrames.Current = device.TimeBetweenFrames;

            if (baseCtrl.ImageSize != null)
                baseCtrl.ImageSize.Current = device.ImageSize;

            switch (Current)
            {
                case (byte)DXMEnums.ExpMode.FreeRunningParallel:
                    if (baseCtrl.Trigger != null)
                        baseCtrl.Trigger.Enabled = false;
                    break;
                case (byte)DXMEnums.ExpMode.FreeRunningSequential:
                    if (baseCtrl.Trigger != null)
                        baseCtrl.Trigger.Enabled = false;
                    break;
                case (byte)DXMEnums.ExpMode.ResetRestart:
                    if (baseCtrl.Trigger != null)
                        baseCtrl.Trigger.Enabled = true;
                    break;
                case (byte)DXMEnums.ExpMode.FrameOnDemand:
                    if (baseCtrl.Trigger != null)
                        baseCtrl.Trigger.Enabled = true;
                    break;
            }
        }
	}
}
