using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Boolean view of the device's integer Trigger value.
    /// </summary>
    [Serializable]
	public class TriggerProperty : KVL_Bool
	{
		[NonSerialized] private DXMBaseControl baseCtrl;
		[NonSerialized] private IDXMDevice2 device;

        /// <summary>
        /// ctor with current value only. Just sets the internal values without accessing the device
        /// </summary>
        /// <param name="currentVal">current value</param>
        public TriggerProperty(bool currentVal)
            : base("Trigger", currentVal, true)
        {
        }
        
		/// <summary>
		/// ctor sets all internal members & retrieves the current value from the device
		/// </summary>
		/// <param name="defaultVal"></param>
		/// <param name="baseCtrl"></param>
		public TriggerProperty(bool defaultVal, DXMBaseControl baseCtrl)
            : base("Trigger", defaultVal)
		{
			this.baseCtrl = baseCtrl;
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
						// Any nonzero device value reads as true.
						base.Current = Convert.ToBoolean(device.Trigger);
					}
					catch (NotImplementedException e)
					{
						NotImplemented = true;
						Logger.Write("TriggerProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
					catch (Exception e)
					{
						Enabled = false;
						Logger.Write("TriggerProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
				}

                baseCtrl.propList.Add(this);
			}
		}

		/// <summary>
		/// sets the device and the internal current value
		/// </summary>
        public override bool Current
        {
            set
            {
                if (NotImplemented)
                    return;

				if (!Equals(value))
				{
					if (device != null)
					{
						try
						{
                            // Written as 1 for true and 0 for false.
                            device.Trigger = Convert.ToInt32(value);
						}
						catch (Exception e)
						{
							if (e is NotImplementedException)
							{
                                Logger.Write("TriggerProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
								NotImplemented = true;
								return;
							} 
							if (e is ArgumentException)
							{
                                Logger.Write("TriggerProperty", Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(Name + " Value out of range: " + value.ToString(), e);
							}
							if (!(e is NotImplementedException))
							{
                                Logger.Write("TriggerProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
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
