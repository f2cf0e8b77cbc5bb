using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// Visibility of one overlay line, addressed by index.
    /// </summary>
    [Serializable]
	public class LineGeneratorShowProperty : KVL_Bool
	{
		/// <summary>
		/// Index is serialized so a restored instance still refers to the same line.
		/// </summary>
		private int index;
		[NonSerialized] private DXMBaseControl baseCtrl;
		[NonSerialized] private IDXMDevice2 device;

        /// <summary>
        /// ctor with current value only. Just sets the internal values without accessing the device
        /// </summary>
        /// <param name="index"></param>
        /// <param name="currentVal">current value</param>
        public LineGeneratorShowProperty(int index, bool currentVal)
            : base("LGShow", currentVal, true)
        {
            this.index = index;
        }
        
		/// <summary>
		/// ctor sets all internal members & retrieves the current value from the device
		/// </summary>
		/// <param name="index"></param>
		/// <param name="defaultVal"></param>
		/// <param name="baseCtrl"></param>
		public LineGeneratorShowProperty(int index, bool defaultVal, DXMBaseControl baseCtrl)
            : base("LGShow", defaultVal)
		{
            this.index = index;
			this.baseCtrl = baseCtrl;
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
                        // The device reports visibility as an integer; nonzero means shown.
                        base.Current = Convert.ToBoolean(device.get_LGShow(index));
					}
					catch (NotImplementedException e)
					{
						NotImplemented = true;
                        Logger.Write("LineGeneratorProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
					catch (Exception e)
					{
						Enabled = false;
                        Logger.Write("LineGeneratorShowProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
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
                            // Shown is written as 1 and hidden as 0 for the line at index.
                            device.set_LGShow(index, Convert.ToInt32(value));
						}
						catch (Exception e)
						{
							if (e is NotImplementedException)
							{
                                Logger.Write("LineGeneratorShowProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
								NotImplemented = true;
								return;
							} 
							if (e is ArgumentException)
							{
                                Logger.Write("LineGeneratorShowProperty", Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(Name + " Value out of range: " + value.ToString(), e);
							}
							if (!(e is NotImplementedException))
							{
                                Logger.Write("LineGeneratorShowProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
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

        public int Index
        {
            get
            {
                return index;
            }
        }
	}
}
