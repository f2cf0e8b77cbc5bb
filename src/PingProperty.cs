using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// This is the class for the ping property,
	/// </summary>
	[Serializable()]
	public class PingProperty : KVL_Bool
	{
		/// <summary>
		/// Not serialized; the value-only constructor leaves it null.
		/// </summary>
		[NonSerialized()]
		private DXMBaseControl baseCtrl;
		/// <summary>
		/// Used only for the initial read in the constructor.
		/// </summary>
		[NonSerialized()]
		private IDXMDevice2 device;
		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="currentVal">The current value property.</param>
		public PingProperty(bool currentVal)
			: base("Ping", currentVal, true)
		{

		}

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="baseCtrl">The base control.</param>
		public PingProperty(DXMBaseControl baseCtrl)
			: base("Ping", false)
		{
			this.baseCtrl = baseCtrl;
			if (baseCtrl != null)
			{
				// The device value is converted to bool, so any nonzero number reads as true.
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
						// Read the initial value.
						base.Current = Convert.ToBoolean(device.Ping);
					}
					catch (NotImplementedException exep)
					{
						// NotImplemented makes later sets of Current do nothing.
						this.NotImplemented = true;
						Logger.Write("PingProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
								Logger.TYPE_INFO);
					}
					catch (Exception exep)
					{
						// Other read failures disable the property but still register it below.
						this.Enabled = false;
						Logger.Write("PingProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
							Logger.TYPE_INFO);
					}
				}
				// Add this property to the base controls list.
				baseCtrl.propList.Add(this);
			}
		}

		/// <summary>
		/// Sets the current value property.
		/// </summary>
		override public bool Current
		{
			set
			{
				if (this.NotImplemented)
				{
					return;
				}

				// Setting ping only changes the local value and sends nothing to the device.
				if (!this.Equals(value))
				{
					base.Current = value;
				}
			}
		}
	}
}
