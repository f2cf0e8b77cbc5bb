using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// This is the class for the device revision version property.
	/// </summary>
	[Serializable()]
	public class RevisionProperty : KVL_Version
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
		public RevisionProperty(KVersion currentVal)
			: base("Revision", currentVal)
		{

		}

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="baseCtrl">The base control.</param>
		public RevisionProperty(DXMBaseControl baseCtrl)
			: base("Revision", new KVersion())
		{
			this.baseCtrl = baseCtrl;
			// With no base control the version stays a default KVersion and is not registered.
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
						// Read the initial value.
						base.Current = device.Revision;
					}
					catch (NotImplementedException exep)
					{
						// NotImplemented makes later sets of Current do nothing.
						this.NotImplemented = true;
						Logger.Write("RevisionProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
								Logger.TYPE_INFO);
					}
					catch (Exception exep)
					{
						// Other read failures disable the property but still register it below.
						this.Enabled = false;
						Logger.Write("RevisionProperty",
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
