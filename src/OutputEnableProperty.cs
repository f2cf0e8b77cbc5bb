using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// This is the class for the output enable property.
	/// </summary>
	[Serializable()]
	public class OutputEnableProperty : KVL_Bool
	{
		/// <summary>
		/// Not serialized; the value-only constructor leaves it null.
		/// </summary>
		[NonSerialized()]
		private DXMBaseControl baseCtrl;
		/// <summary>
		/// Also used by the setter to write changes back to the device.
		/// </summary>
		[NonSerialized()]
		private IDXMDevice2 device;
		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="currentVal">The current value property.</param>
		public OutputEnableProperty(bool currentVal)
			: base("OutputEnable", currentVal, true)
		{

		}

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="defaultVal">The default value property.</param>
		/// <param name="baseCtrl">The base control.</param>
		public OutputEnableProperty(bool defaultVal, DXMBaseControl baseCtrl)
			: base("OutputEnable", defaultVal)
		{
			this.baseCtrl = baseCtrl;
			if (baseCtrl != null)
			{
				// The device value is converted to bool, so any nonzero number reads as enabled.
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
						// Read the initial value.
						base.Current = Convert.ToBoolean(device.OutputEnable);
					}
					catch (NotImplementedException exep)
					{
						// NotImplemented makes later sets of Current do nothing.
						this.NotImplemented = true;
						Logger.Write("OutputEnableProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
								Logger.TYPE_INFO);
					}
					catch (Exception exep)
					{
						// Other read failures disable the property, but the setter still writes to
						// the device.
						this.Enabled = false;
						Logger.Write("OutputEnableProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
							Logger.TYPE_INFO);
					}
				}
				// Add this property to the base controls list.
				baseCtrl.propList.Add(this);
			}
		}

		/// <summary>
		/// Sets the current value property and sets it also in the device, if one exists.
		/// </summary>
		override public bool Current
		{
			set
			{
				if (this.NotImplemented)
				{
					return;
				}

				if (!this.Equals(value))
				{
					if (device != null)
					{
						try
						{
							// Written to the device as an int: true becomes 1 and false becomes 0.
							device.OutputEnable = Convert.ToInt32(value);
						}
						catch (Exception exep)
						{
							if (exep is System.NotImplementedException)
							{
								Logger.Write("OutputEnableProperty",
									exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
										Logger.TYPE_INFO);
								// After this, later sets are ignored.
								this.NotImplemented = true;
								return;
							}
							// NotImplementedException is logged and the value is not stored; other
							// errors are rethrown, ArgumentException with the rejected value.
							if (exep is System.ArgumentException)
							{
								Logger.Write("OutputEnableProperty", this.Name + " Value out of range: " +
									value.ToString(), Logger.TYPE_ERROR);
								throw new ArgumentException(this.Name + " Value out of range: " +
									value.ToString(), exep);
							}
							if (!(exep is System.NotImplementedException))
							{
								Logger.Write("OutputEnableProperty",
									exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
									Logger.TYPE_ERROR);
								throw;
							}
						}
					}
					// The local value is stored after the device write, so a rejected or failed
					// write leaves it unchanged.
					base.Current = value;
				}
			}
		}
	}
}
