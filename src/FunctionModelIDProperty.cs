using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// This is the class for the function model ID property,
	/// </summary>
	[Serializable()]
	public class FunctionModelIDProperty : KVL_UInt32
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
		public FunctionModelIDProperty(uint currentVal)
			: base("FunctionModelID", currentVal, true)
		{

		}

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="baseCtrl">The base control.</param>
		public FunctionModelIDProperty(DXMBaseControl baseCtrl)
			: base("FunctionModelID", 0U, 0xFFFFFFFFU, 0U)
		{
			this.baseCtrl = baseCtrl;
			// The range passed to base is the full uint range, with 0 as the start value.
			if (baseCtrl != null)
			{
				// The value comes only through IGufi; a device without it leaves 0.
				IGufi igufi = baseCtrl.dxm2Control as IGufi;
				if (igufi != null)
				{
					try
					{
						// Read the initial value.
						base.Current = igufi.FunctionModelID;
					}
					catch (NotImplementedException exep)
					{
						// NotImplemented makes later sets of Current do nothing.
						this.NotImplemented = true;
						Logger.Write("FunctionModelIDProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
								Logger.TYPE_INFO);
					}
					catch (Exception exep)
					{
						// Other read failures disable the property but still register it below.
						this.Enabled = false;
						Logger.Write("FunctionModelIDProperty",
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
		override public uint Current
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
