using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// This is the class for the function model version property,
	/// </summary>
	[Serializable()]
	public class FunctionModelVersionProperty : KVL_Version
	{
		/// <summary>
		/// Not serialized; the value-only constructor leaves it null.
		/// </summary>
		[NonSerialized()]
		private DXMBaseControl baseCtrl;
		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="currentVal">The current value property.</param>
		public FunctionModelVersionProperty(KVersion currentVal)
			: base("FunctionModelVersion", currentVal)
		{

		}

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="baseCtrl">The base control.</param>
		public FunctionModelVersionProperty(DXMBaseControl baseCtrl)
			: base("FunctionModelVersion", new KVersion())
		{
			this.baseCtrl = baseCtrl;
			// With no base control the version stays a default KVersion and is not registered.
			if (baseCtrl != null)
			{
				// The value comes only through IGufi; a device without it leaves the default
				// version.
				IGufi igufi = baseCtrl.dxm2Control as IGufi;
				if (igufi != null)
				{
					try
					{
						// Read the initial value.
						base.Current = igufi.FunctionModelVersion;
					}
					catch (NotImplementedException exep)
					{
						// NotImplemented makes later sets of Current do nothing.
						this.NotImplemented = true;
						Logger.Write("FunctionModelVersionProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
								Logger.TYPE_INFO);
					}
					catch (Exception exep)
					{
						// Other read failures disable the property but still register it below.
						this.Enabled = false;
						Logger.Write("FunctionModelVersionProperty",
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
		override public KVersion Current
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
