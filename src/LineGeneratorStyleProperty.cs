/*
 * Keeps the style of one line generator, chosen by index, as a property value that mirrors the
 * camera. The device constructor reads get_LGStyle(index), caches it and registers the property in
 * baseCtrl.propList. The value-only constructor only stores the index and the value. The setter
 * caches a changed value first and then writes it with set_LGStyle for the same index, with no
 * UpdateMode check.
 */
using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
    [Serializable]
	public class LineGeneratorStyleProperty : KVL_StyleLG
	{
		/// <summary>
		/// This selects which line generator is read and written. Unlike the device references it
		/// is not marked NonSerialized, so a serialized copy keeps its slot.
		/// </summary>
		int index;
		[NonSerialized] private DXMBaseControl baseCtrl;
		[NonSerialized] private IDXMDevice2 device;
        
        /// <summary>
        /// ctor with current value only. Just sets the internal values without accessing the device
        /// </summary>
        /// <param name="currentVal">current value</param>
        public LineGeneratorStyleProperty(int index, KStyleLG currentVal)
            : base("LGStyle", currentVal, true)
        {
            this.index = index;
        }
        
		/// <summary>
		/// ctor sets all internal members & retrieves the current value from the device
		/// </summary>
		public LineGeneratorStyleProperty(int index, Type styles, Type colors, KStyleLG defaultVal, DXMBaseControl baseCtrl)
            : base("LGStyle", styles, colors, defaultVal)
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
                        base.Current = device.get_LGStyle(index);
					}
					catch (NotImplementedException e)
					{
						// From then on, every set returns before it touches the cache or the
						// device.
						NotImplemented = true;
                        Logger.Write("LineGeneratorStyleProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
					catch (Exception e)
					{
						Enabled = false;
                        Logger.Write("LineGeneratorStyleProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
					}
				}

                baseCtrl.propList.Add(this);
			}
		}

		/// <summary>
		/// sets the device and the internal current value
		/// </summary>
        public override KStyleLG Current
        {
            set
            {
                if (NotImplemented)
                    return;

				// When Equals(value) holds, nothing is cached or written.
				if (!Equals(value))
				{
                    // This is cached before the device call, so a rejected style still shows as
                    // the current value.
                    base.Current = value;

					if (device != null)
					{
						try
						{
                            device.set_LGStyle(index, value);
						}
						catch (Exception e)
						{
							if (e is NotImplementedException)
							{
                                Logger.Write("LineGeneratorStyleProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR);
								NotImplemented = true;
							} 
							// A NotImplementedException fails this check, so that case is only
							// logged and flagged. An ArgumentException is rethrown with the name
							// and value.
							if (e is ArgumentException)
							{
                                Logger.Write("LineGeneratorStyleProperty", Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING);
                                throw new ArgumentException(Name + " Value out of range: " + value.ToString(), e);
							}
						}
					}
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
