using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// This is the class for the serial number property.
	/// </summary>
	[Serializable()]
	public class SerialNumberProperty : KVL_String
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
		public SerialNumberProperty(string currentVal)
			: base("SerialNumber", currentVal)
		{

		}

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="baseCtrl">The base control.</param>
		public SerialNumberProperty(DXMBaseControl baseCtrl)
			: base("SerialNumber", "")
		{
			this.baseCtrl = baseCtrl;
			// With no base control the serial number stays empty and the property is not
			// registered.
			if (baseCtrl != null)
			{
				// The value comes only through IGufi; a device without it leaves the empty
				// default.
				IGufi igufi = baseCtrl.dxm2Control as IGufi;
				if (igufi != null)
				{
					try
					{
						// Read the initial value.
						base.Current = igufi.SerialNumber;
					}
					catch (NotImplementedException exep)
					{
						// NotImplemented makes later sets of Current do nothing.
						this.NotImplemented = true;
						Logger.Write("SerialNumberProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
								Logger.TYPE_INFO);
					}
					catch (Exception exep)
					{
						// Other read failures disable the property but still register it below.
						this.Enabled = false;
						Logger.Write("SerialNumberProperty",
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
