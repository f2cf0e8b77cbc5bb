using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    /// <summary>
    /// One entry of the device's exposure sequence, addressed by index.
    /// </summary>
    [Serializable]
	public class ExposureSequenceListProperty : KVL_Exposure
	{
        [NonSerialized] private DXMBaseControl baseCtrl;
        [NonSerialized] private IDXMDevice2 device;
		/// <summary>
		/// Index is serialized, unlike the device links, so a restored entry still knows its slot.
		/// </summary>
		private int index;

        /// <summary>
        /// ctor with current value only. Just sets the internal values without accessing the device
        /// </summary>
        /// <param name="index"></param>
        /// <param name="currentVal">current value</param>
        public ExposureSequenceListProperty(int index, KExposureTime currentVal)
            : base("ExposureSequencsList", currentVal, true)
        {
            this.index = index;
        }

		/// <summary>
		/// ctor sets all internal members & retrieves the current value from the device
		/// </summary>
		/// <param name="min"></param>
		/// <param name="defaultVal"></param>
		/// <param name="baseCtrl"></param>
		public ExposureSequenceListProperty(int index, KExposureTime min, KExposureTime max, KExposureTime defaultVal, DXMBaseControl baseCtrl)
            : base("ExposureSequencsList", min, max, defaultVal)
		{
            FormatChanging = true;
			this.baseCtrl = baseCtrl;
            this.index = index;
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
                        base.Current = device.get_ExposureSequenceList(index);
					}
					catch (NotImplementedException e)
					{
						NotImplemented = true;
						Logger.Write("ExposureSequenceListProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
					catch (Exception e)
					{
						Enabled = false;
						Logger.Write("ExposureSequenceListProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
				}

                baseCtrl.propList.Add(this);
			}
		}

		/// <summary>
		/// sets the device and the internal current value
		/// </summary>
        public override KExposureTime Current
        {
            set
            {
                if (NotImplemented)
                    return;

				if (!Equals(value))
				{
					if (device != null)
					{
                        bool reLink = false;
						try
						{
                            // The link is dropped around the write and restored only if Unlink
                            // reported one existed, also when the write fails.
                            if (baseCtrl.dynLinkControl != null)
                            {
                                reLink = baseCtrl.dynLinkControl.Unlink();
                            }

                            device.set_ExposureSequenceList(index, value);
						}
						catch (Exception e)
						{
							if (e is NotImplementedException)
							{
                                Logger.Write("ExposureSequenceListProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
								NotImplemented = true;
								return;
							} 
							if (e is ArgumentException)
							{
                                Logger.Write("ExposureSequenceListProperty", Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(Name + " Value out of range: " + value.ToString(), e);
							}
							if (!(e is NotImplementedException))
							{
                                Logger.Write("ExposureSequenceListProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
                                throw;
							}
						}
						finally
						{
                            if (reLink && (baseCtrl.dynLinkControl != null))
                            {
                                baseCtrl.dynLinkControl.Link();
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
