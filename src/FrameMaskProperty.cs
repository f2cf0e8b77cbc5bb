using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// This is the class for the frame mask property.
	/// </summary>
	[Serializable()]
	public class FrameMaskProperty : KVL_Area
	{
		/// <summary>
		/// Not serialized, so after deserialization this is null and the property acts as a
		/// detached value.
		/// </summary>
		[NonSerialized()]
		private DXMBaseControl baseCtrl;
		
		[NonSerialized()]
		private IDXMDevice2 device;

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="currentVal">The current value property.</param>
		public FrameMaskProperty(KArea currentVal)
			: base("FrameMask", currentVal, true)
		{

		}

		/// <summary>
		/// The initializing constructor.
		/// </summary>
		/// <param name="min">The minimum property.</param>
		/// <param name="max">The maximum property.</param>
		/// <param name="defaultVal">The default value property.</param>
		/// <param name="stepSize">The step size property.</param>
		/// <param name="baseCtrl">The base control.</param>
		public FrameMaskProperty(KPosition min, KPosition max, KArea defaultVal, int stepSize,
			DXMBaseControl baseCtrl)
			: base("FrameMask", min, max, stepSize, defaultVal)
		{
			// Marks this property as one whose change alters the frame format.
			this.FormatChanging = true;
			this.baseCtrl = baseCtrl;
			// With no base control the property keeps its default and is never registered.
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;
				if (device != null)
				{
					try
					{
						// Read the initial value.
						base.Current = device.FrameMask;
					}
					catch (NotImplementedException exep)
					{
						// NotImplemented makes every later set of Current a silent no-op.
						this.NotImplemented = true;
						Logger.Write("FrameMaskProperty",
							exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
								Logger.TYPE_INFO);
					}
					catch (Exception exep)
					{
						// Any other read failure only disables the property; NotImplemented stays
						// false, so sets still reach the device.
						this.Enabled = false;
						Logger.Write("FrameMaskProperty",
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
		override public KArea Current
		{
			set
			{
				if (this.NotImplemented)
				{
					return;
				}

				// An equal value skips both the local store and the device write.
				if (!this.Equals(value))
				{
					if (device != null)
					{
						try
						{
							// Unlink the capture data if it exists.
							if (baseCtrl.dynLinkControl != null)
							{
								// Capture is unlinked around the write and linked again below, also
								// when the write throws.
								baseCtrl.dynLinkControl.Unlink();
							}

							device.FrameMask = value;

							// Changing the frame mask can change the device frame timing, so the
							// dependent value is read back afterwards.
							this.UpdateDependentProperties();
						}
						catch (Exception exep)
						{
							if (exep is System.NotImplementedException)
							{
								this.NotImplemented = true;
								Logger.Write("FrameMaskProperty",
									exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
										Logger.TYPE_INFO);
								return;
							}
							// NotImplementedException is logged and the value is not stored; other
							// errors are rethrown, ArgumentException with the rejected value.
							if (exep is System.ArgumentException)
							{
								Logger.Write("FrameMaskProperty", this.Name + " Value out of range: " +
									value.ToString(), Logger.TYPE_ERROR);
								throw new ArgumentException(this.Name + " Value out of range: " +
									value.ToString(), exep);
							}
							if (!(exep is System.NotImplementedException))
							{
								Logger.Write("FrameMaskProperty",
									exep.TargetSite.ToString() + ": " + exep.Message + " \n" + exep.StackTrace,
									Logger.TYPE_ERROR);
								throw;
							}
						}
						finally
						{
							// Link the capture data  if it exists.
							if (baseCtrl.dynLinkControl != null)
							{
								baseCtrl.dynLinkControl.Link();
							}
						}
					}
					// The local value is stored after the device write, so a rejected or failed
					// write leaves it unchanged.
					base.Current = value;
				}
			}
		}
		
		/// <summary>
		/// Updates the dependent properties of this property.
		/// </summary>
		private void UpdateDependentProperties()
		{
			if (baseCtrl.TimeBetweenFrames != null)
			{
				// Assumes device is set, which holds because this runs only inside the device
				// branch of the setter.
				baseCtrl.TimeBetweenFrames.Current = device.TimeBetweenFrames;
			}
		}
	}
}
