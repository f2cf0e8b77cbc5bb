using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Trigger timer value with range and step from the device constructor.
    /// </summary>
    [Serializable]
	public class TriggerTimerProperty : KVL_UInt16
	{
		[NonSerialized] private DXMBaseControl baseCtrl;
		[NonSerialized] private IDXMDevice2 device;

        /// <summary>
        /// ctor with current value only. Just sets the internal values without accessing the device
        /// </summary>
        /// <param name="currentVal">current value</param>
        public TriggerTimerProperty(ushort currentVal)
            : base("TriggerTimer", currentVal, true)
        {
        }
        
		/// <summary>
		/// ctor sets all internal members & retrieves the current value from the device
		/// </summary>
		/// <param name="minVal"></param>
		/// <param name="maxVal"></param>
		/// <param name="defaultVal"></param>
		/// <param name="baseCtrl"></param>
		public TriggerTimerProperty(ushort minVal, ushort maxVal, ushort defaultVal, ushort stepSize, DXMBaseControl baseCtrl)
            : base("TriggerTimer", minVal, maxVal, defaultVal, stepSize)
		{
			// Unlike the exposure mode, this property does not set FormatChanging.
			this.baseCtrl = baseCtrl;
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
                        base.Current = device.TriggerTimer;
					}
					catch (NotImplementedException e)
					{
						NotImplemented = true;
						Logger.Write("TriggerTimerProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
					catch (Exception e)
					{
						Enabled = false;
						Logger.Write("TriggerTimerProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
				}

                baseCtrl.propList.Add(this);
			}
		}

		/// <summary>
		/// sets the device and the internal current value
		/// </summary>
        public override ushort Current
        {
            set
            {
                if (NotImplemented)
                    return;

				if (!Equals(value))
				{
					// While UpdateMode is set only the cached value changes, so refreshing from
					// the device does not write back.
					if (device != null && !UpdateMode)
					{
						try
						{
                            device.TriggerTimer = value;
						}
						catch (Exception e)
						{
							if (e is NotImplementedException)
							{
                                Logger.Write("TriggerTimerProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
								NotImplemented = true;
								return;
							} 
							if (e is ArgumentException)
							{
                                Logger.Write("TriggerTimerProperty", Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(Name + " Value out of range: " + value.ToString(), e);
							}
							if (!(e is NotImplementedException))
							{
                                Logger.Write("TriggerTimerProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
                                throw;
							}
						}
					}
                    // Stored after the device attempt, so a rejected or failed write leaves the
                    // cached value unchanged.
                    base.Current = value;
				}
			}
		}
	}
}
