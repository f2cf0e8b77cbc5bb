using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// This is the class for the device name property.
	/// </summary>
	[Serializable()]
	public class DeviceNameProperty : KVL_String
	{
		/// <summary>
		/// Not serialized; the string-only constructor leaves it null.
		/// </summary>
		[NonSerialized()]
		private DXMBaseControl baseCtrl;
		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="currentVal">The current value property.</param>
		public DeviceNameProperty(string currentVal)
			: base("DeviceName", currentVal)
		{

		}

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="baseCtrl">The base control.</param>
		public DeviceNameProperty(DXMBaseControl baseCtrl)
			: base("DeviceName", "")
		{
			this.baseCtrl = baseCtrl;
			// With no base control the name stays empty and the property is not registered.
			if (baseCtrl != null)
			{
				// The name comes only through IGufi; a device without it leaves the empty default.
				IGufi igufi = baseCtrl.dxm2Control as IGufi;
				if (igufi != null)
				{
					try
					{
						// Read the initial value.
						base.Current = igufi.DeviceName;
					}
					catch (NotImplementedException exep)
					{
						// NotImplemented makes later sets of Current do nothing.
						this.NotImplemented = true;
						Logger.Write("DeviceNameProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
								Logger.TYPE_INFO);
					}
					catch (Exception exep)
					{
						// Other read failures disable the property but still register it below.
						this.Enabled = false;
						Logger.Write("DeviceNameProperty",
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
		override public string Current
		{
			set
			{
				if (this.NotImplemented)
				{
					return;
				}

				// The value is only kept locally; it is never written to the device.
				if (!this.Equals(value))
				{
					base.Current = value;
				}
			}
		}
	}
}
