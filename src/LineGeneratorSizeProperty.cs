/*
 * Keeps the line generator size as a property value that mirrors the camera. The device
 * constructor reads LGSize once, caches it and registers the property in baseCtrl.propList, while
 * the value-only constructor never touches a device. The setter caches a changed value first and
 * then writes it to the device, unless UpdateMode is set.
 */
using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    [Serializable]
	public class LineGeneratorSizeProperty : KVL_SizeLG
	{
		[NonSerialized] private DXMBaseControl baseCtrl;
		[NonSerialized] private IDXMDevice2 device;

        /// <summary>
        /// ctor with current value only. Just sets the internal values without accessing the device
        /// </summary>
        /// <param name="currentVal">current value</param>
        public LineGeneratorSizeProperty(KSizeLG currentVal)
            : base("LGSize", currentVal, true)
        {
        }
        
		/// <summary>
		/// ctor sets all internal members & retrieves the current value from the device
		/// </summary>
		public LineGeneratorSizeProperty(KSizeLG minVal, KSizeLG maxVal, KSizeLG defaultVal, DXMBaseControl baseCtrl)
            : base("LGSize", minVal, maxVal, defaultVal)
		{
			this.baseCtrl = baseCtrl;
			// With a null baseCtrl the device stays null, so the setter only updates the cached
			// value and the property is never registered.
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
                        base.Current = device.LGSize;
					}
					catch (NotImplementedException e)
					{
						// Once this is set, every later set returns at once.
						NotImplemented = true;
                        Logger.Write("LineGeneratorSizeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
					catch (Exception e)
					{
						Enabled = false;
                        Logger.Write("LineGeneratorSizeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
				}

                baseCtrl.propList.Add(this);
			}
		}

		/// <summary>
		/// sets the device and the internal current value
		/// </summary>
        public override KSizeLG Current
        {
            set
            {
                if (NotImplemented)
                    return;

				if (!Equals(value))
				{
                    // This is cached before the device write, so a rejected size still shows as
                    // the current value.
                    base.Current = value;

					if (device != null && !UpdateMode)
					{
						try
						{
                            device.LGSize = value;
						}
						catch (Exception e)
						{
							if (e is NotImplementedException)
							{
                                Logger.Write("LineGeneratorSizeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
								NotImplemented = true;
							} 
							if (e is ArgumentException)
							{
                                Logger.Write("LineGeneratorSizeProperty", Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                // This is rethrown with the property name and value, after the
                                // cache has already changed.
                                throw new ArgumentException(Name + " Value out of range: " + value.ToString(), e);
							}
						}
					}
				}
			}
		}
	}
}
