using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// I/O port byte with range and step from the device constructor.
    /// </summary>
    [Serializable]
	public class IOPortProperty : KVL_Byte
	{
		[NonSerialized] private DXMBaseControl baseCtrl;
		[NonSerialized] private IDXMDevice2 device;

        /// <summary>
        /// ctor with current value only. Just sets the internal values without accessing the device
        /// </summary>
        /// <param name="currentVal">current value</param>
        public IOPortProperty(byte currentVal)
            : base("IOPort", currentVal, true)
        {
        }
        
		/// <summary>
		/// ctor sets all internal members & retrieves the current value from the device
		/// </summary>
		/// <param name="minVal"></param>
		/// <param name="maxVal"></param>
		/// <param name="defaultVal"></param>
		/// <param name="baseCtrl"></param>
		public IOPortProperty(byte minVal, byte maxVal, byte defaultVal, byte stepSize, DXMBaseControl baseCtrl)
            : base("IOPort", minVal, maxVal, defaultVal, stepSize)
		{
			// When baseCtrl is null the property is neither connected nor registered.
			this.baseCtrl = baseCtrl;
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
                        // A read failure leaves the default value; unimplemented reads also block
                        // every later set.
                        base.Current = device.IOPort;
					}
					catch (NotImplementedException e)
					{
						NotImplemented = true;
						Logger.Write("IOPortProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
					catch (Exception e)
					{
						Enabled = false;
						Logger.Write("IOPortProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
				}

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
					if (device != null)
					{
						try
						{
                            // Written even in UpdateMode, unlike the timer and line size.
                            device.IOPort = value;
						}
						catch (Exception e)
						{
							if (e is NotImplementedException)
							{
                                Logger.Write("IOPortProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
								NotImplemented = true;
								return;
							} 
							if (e is ArgumentException)
							{
                                Logger.Write("IOPortProperty", Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(Name + " Value out of range: " + value.ToString(), e);
							}
							if (!(e is NotImplementedException))
							{
                                Logger.Write("IOPortProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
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
