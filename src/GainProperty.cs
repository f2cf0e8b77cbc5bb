/*
 * Wraps individual camera settings (gain, automatic gain and exposure switches, automatic level,
 * exposure time, brightness, contrast, sharpness, light source) as typed value objects that mirror
 * and drive an IDXMDevice2 taken from a DXMBaseControl. Each class has a detached constructor that
 * only stores a value and a bound constructor that reads the device's current value and registers
 * the object in the control's propList. Writing Current stores the value locally first and then
 * pushes it to the device, turning NotImplementedException into a NotImplemented flag and
 * rethrowing ArgumentException. AGC and AET toggle the Enabled state of Gain, Exposure and
 * AutomaticLevel, Exposure refreshes TimeBetweenFrames, and LightSource reloads ColorBalanceRGB.
 */
using System;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	/// <summary>
	/// Repräsentiert eine Koeffizient-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class GainProperty : KVL_UInt16
	{
		/// <summary>
		/// Both fields are marked NonSerialized, so a deserialized copy has no control and no
		/// device; its setter then only stores the value locally. The same pair appears in every
		/// class below.
		/// </summary>
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		/// <summary>
		/// Detached constructor: no control or device is attached and the object is not added to
		/// any propList. The third base argument is passed as true here and by every other detached
		/// constructor in this file.
		/// </summary>
		public GainProperty(ushort current) :
			base("Gain", current, true)
		{
		}

		/// <summary>
		/// Bound constructor: the base range is set first, then the device's current gain replaces
		/// the default. When baseCtrl is null, nothing is read and nothing is registered.
		/// </summary>
		public GainProperty(ushort minVal, ushort maxVal, ushort defaultVal, ushort stepSize,
			DXMBaseControl baseCtrl) :
			base("Gain", minVal, maxVal, defaultVal, stepSize)
		{
			this.baseCtrl = baseCtrl;

			// The object joins baseCtrl.propList even if the device is null or the read failed, so
			// the control's list holds every property it offered, including disabled or
			// unsupported ones.
			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						// get gain value
						ushort gain = device.Gain;
						// Writing base.Current bypasses the override below, so loading the initial
						// value never writes it back to the device.
						base.Current = gain;
						Logger.Write("GainProperty", "GetGain " + gain.ToString(), Logger.TYPE_INFO);
					}
					catch (NotImplementedException nie)
					{
						// An unsupported setting is marked NotImplemented but stays enabled; after
						// this, the overridden setter ignores every write.
						base.NotImplemented = true;
						Logger.Write("GainProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						// Any other read failure disables the property, and it keeps the default
						// value from the base constructor.
						base.Enabled = false;
						Logger.Write("GainProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}

				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		/// <summary>
		/// Only Gain overrides the getter; each read returns the stored value and writes a log
		/// entry, without asking the device again.
		/// </summary>
		public override ushort Current
		{
			get
			{
				ushort gain = base.Current;
				Logger.Write("GainProperty", "GetGain " + gain.ToString(), Logger.TYPE_INFO);
				return gain;
			}
			set
			{
				// Once NotImplemented is set, writes are dropped silently and the stored value no
				// longer changes.
				if (this.NotImplemented)
					return;

				// The rest runs only when the base Equals reports a difference, so assigning the
				// same value again causes no device traffic.
				if (!this.Equals(value))
				{
					// The local value is updated before the device call, so if the device then
					// rejects the value, the object still holds the new value.
					base.Current = value;

					// While UpdateMode is set, the value is stored without being sent, which lets
					// other code load a value read from the device without a write-back loop.
					if (device != null && !base.UpdateMode)
					{
						// Only NotImplementedException and ArgumentException are handled below;
						// any other exception from the device is caught and dropped with no log
						// entry.
						try
						{
							device.Gain = value;
							Logger.Write("GainProperty", "SetGain " + value.ToString(), Logger.TYPE_INFO);
						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								// Later writes are then ignored by the check at the top of the
								// setter.
								base.NotImplemented = true;
								Logger.Write("GainProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("GainProperty", base.Name + ": " + value.ToString(), Logger.TYPE_INFO);

								// The device's exception is rethrown as the inner exception of a
								// new ArgumentException whose message holds the property name and
								// the rejected value.
								throw new ArgumentException(base.Name + ": " + value.ToString(), ex);
							}
						}
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Repräsentiert eine Auto-Gain-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class AGCProperty : KVL_Bool
	{
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		public AGCProperty(bool current) :
			base("AGC", current, true)
		{
		}

		/// <summary>
		/// The device reports AGC as an integer; Convert.ToBoolean maps any nonzero value to true.
		/// </summary>
		public AGCProperty(bool defaultVal, DXMBaseControl baseCtrl) :
			base("AGC", defaultVal)
		{
			this.baseCtrl = baseCtrl;

			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						// get agc value
						base.Current = Convert.ToBoolean(device.AGC);
						// Updating dependants right after the read makes the Enabled states of
						// Gain and AutomaticLevel match the device at construction. The null
						// checks in UpdateDependentProperties let this run before those properties
						// exist.
						UpdateDependentProperties(base.Current);
					}
					catch (NotImplementedException nie)
					{
						base.NotImplemented = true;
						Logger.Write("AGCProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						base.Enabled = false;
						Logger.Write("AGCProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}
				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		/// <summary>
		/// Only the setter is overridden; reads go straight to KVL_Bool. UpdateMode is not checked
		/// here, so a write always reaches the device when one is bound.
		/// </summary>
		public override bool Current
		{
			set
			{
				if (this.NotImplemented)
					return;

				if (!this.Equals(value))
				{
					base.Current = value;

					if (device != null)
					{
						try
						{
							// Convert.ToInt32 sends true as 1 and false as 0. The dependants are
							// updated only after the device accepts the value, so a failed write
							// leaves their Enabled states unchanged.
							device.AGC = Convert.ToInt32(value);
							UpdateDependentProperties(base.Current);
						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								base.NotImplemented = true;
								Logger.Write("AGCProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("AGCProperty", base.Name + " Value out of range: " + value.ToString(),
									Logger.TYPE_ERROR);

								throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
							}
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Turning automatic gain on disables manual Gain and enables AutomaticLevel. Turning it
		/// off re-enables Gain, but disables AutomaticLevel only when AET is also off, so
		/// AutomaticLevel stays usable while either automatic mode is active. baseCtrl is not
		/// checked for null: this runs only when device is set, and the constructor sets device
		/// only from a non-null baseCtrl.
		/// </summary>
		private void UpdateDependentProperties(bool value)
		{
			if (value)
			{
				// AGC=enabled > Gain=disabled
				if (baseCtrl.Gain != null)
					baseCtrl.Gain.Enabled = false;
				// AGC=enabled > AutomaticLevel=enabled
				if (baseCtrl.AutomaticLevel != null)
					baseCtrl.AutomaticLevel.Enabled = true;
			}
			else
			{
				// AGC=disabled > Gain=enabled
				if (baseCtrl.Gain != null)
					baseCtrl.Gain.Enabled = true;
				// AGC=disabled > AutomaticLevel=disabled
				if (baseCtrl.AET != null)
					if (baseCtrl.AET.Current == false)
						if (baseCtrl.AutomaticLevel != null)
							baseCtrl.AutomaticLevel.Enabled = false;
			}

		}
	}

	/// <summary>
	/// Repräsentiert eine Auto-Exposure-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class AETProperty : KVL_Bool
	{
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		public AETProperty(bool currentVal) :
			base("AET", currentVal, true)
		{
		}

		public AETProperty(bool defaultVal, DXMBaseControl baseCtrl) :
			base("AET", defaultVal)
		{
			this.baseCtrl = baseCtrl;

			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						// get aet value
						base.Current = Convert.ToBoolean(device.AET);
						// Same startup sync as AGC, applied to Exposure and AutomaticLevel.
						UpdateDependentProperties(base.Current);
					}
					catch (NotImplementedException nie)
					{
						base.NotImplemented = true;
						Logger.Write("AETProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						base.Enabled = false;
						Logger.Write("AETProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}
				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		public override bool Current
		{
			set
			{
				if (this.NotImplemented)
					return;

				if (!this.Equals(value))
				{
					base.Current = value;

					if (device != null)
					{
						try
						{
							device.AET = Convert.ToInt32(value);
							// As with AGC, dependants change only after the device accepts the new
							// switch value.
							UpdateDependentProperties(base.Current);
						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								base.NotImplemented = true;
								Logger.Write("AETProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("AETProperty", base.Name + " Value out of range: " + value.ToString(),
									Logger.TYPE_ERROR);

								throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
							}
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Mirror of the AGC rule: AET on disables manual Exposure and enables AutomaticLevel. AET
		/// off re-enables Exposure and disables AutomaticLevel only when AGC.Current is also false.
		/// </summary>
		private void UpdateDependentProperties(bool value)
		{
			if (value)
			{
				// AET=enabled > Exposure=disabled
				if (baseCtrl.Exposure != null)
					baseCtrl.Exposure.Enabled = false;
				// AET=enabled > AutomaticLevel=enabled
				if (baseCtrl.AutomaticLevel != null)
					baseCtrl.AutomaticLevel.Enabled = true;
			}
			else
			{
				// AET=disabled > Exposure=enabled
				if (baseCtrl.Exposure != null)
					baseCtrl.Exposure.Enabled = true;
				// AET=disabled > AutomaticLevel=disabled
				if (baseCtrl.AGC != null)
					if (baseCtrl.AGC.Current == false)
						if (baseCtrl.AutomaticLevel != null)
							baseCtrl.AutomaticLevel.Enabled = false;
			}
		}
	}

	/// <summary>
	/// Repräsentiert eine Automatic-Level-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class AutomaticLevelProperty : KVL_Byte
	{
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		public AutomaticLevelProperty(byte currentVal) :
			base("Automatic Level", currentVal, true)
		{
		}

		public AutomaticLevelProperty(byte minVal, byte maxVal, byte defaultVal, byte stepSize,
			DXMBaseControl baseCtrl) :
			base("Automatic Level", minVal, maxVal, defaultVal, stepSize)
		{
			this.baseCtrl = baseCtrl;

			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						// A byte read straight from the device; there is no dependant logic for
						// this setting.
						base.Current = device.AutomaticLevel;
					}
					catch (NotImplementedException nie)
					{
						base.NotImplemented = true;
						Logger.Write("AutomaticLevelProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						base.Enabled = false;
						Logger.Write("AutomaticLevelProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}
				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		public override byte Current
		{
			set
			{
				if (this.NotImplemented)
					return;

				if (!this.Equals(value))
				{
					base.Current = value;

					// There is no UpdateMode check here, unlike Gain and Exposure.
					if (device != null)
					{
						try
						{
							device.AutomaticLevel = value;
						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								base.NotImplemented = true;
								Logger.Write("AutomaticLevelProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("AutomaticLevelProperty", base.Name + " Value out of range: " + value.ToString(),
									Logger.TYPE_ERROR);

								throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
							}
						}
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Repräsentiert eine Exposure-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class ExposureProperty : KVL_Exposure
	{
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		public ExposureProperty(KExposureTime currentVal) :
			base("Exposure", currentVal, true)
		{
		}

		public ExposureProperty(KExposureTime minVal, KExposureTime maxVal,
			KExposureTime defaultVal, DXMBaseControl baseCtrl) :
			base("Exposure", minVal, maxVal, defaultVal)
		{
			this.baseCtrl = baseCtrl;

			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						base.Current = device.Exposure;
					}
					catch (NotImplementedException nie)
					{
						base.NotImplemented = true;
						Logger.Write("ExposureProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						base.Enabled = false;
						Logger.Write("ExposureProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}
				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		/// <summary>
		/// Unlike the others, this setter can reject a value before storing it: in free-running
		/// parallel mode, an exposure longer than the readout time is refused.
		/// </summary>
		public override KExposureTime Current
		{
			set
			{
				if (this.NotImplemented)
					return;

				if (!this.Equals(value))
				{
					// The readout check runs only when a device is bound and reports the
					// FreeRunningParallel mode; in any other mode, the value goes straight to
					// storage.
					if (device != null && device.ExposureMode == Convert.ToByte(DXMEnums.ExpMode.FreeRunningParallel))
					{
						double pixelClock = Convert.ToDouble(device.PixelClock);						// [Mhz] = [10^6]/[s]
						double iReadoutTime = Convert.ToDouble(device.ReadoutTime);			// [1/Mhz]
						// Example: a ReadoutTime of 20000 with a PixelClock of 40 gives
						// dReadoutTime = 500. A pixel clock of 0 would make this division and the
						// pixel-clock time base infinite.
						double dReadoutTime = iReadoutTime / pixelClock;												// [s] = [10^6/Mhz] / [10^6]/[s]

						// Exposure Time of Camera
						double timeBase = 0.001;
						// Maps the exposure base code to seconds per count; an unmatched code
						// keeps the 0.001 default set just above.
						switch (value.exBase)																				// [s]
						{
							// For the pixel-clock base, one count lasts one clock period, so with
							// a PixelClock of 40 the time base is 0.025.
							case (byte)DXMEnums.ExposureBase.Base_PixelClock: timeBase = (1.0 / pixelClock); break;											// CLK		
							case (byte)DXMEnums.ExposureBase.Base_1µs: timeBase = 0.000001; break;														// us
							case (byte)DXMEnums.ExposureBase.Base_10µs: timeBase = 0.00001; break;														// 10us
							case (byte)DXMEnums.ExposureBase.Base_100µs: timeBase = 0.0001; break;															// 100us
							case (byte)DXMEnums.ExposureBase.Base_1ms: timeBase = 0.001; break;															// ms
							case (byte)DXMEnums.ExposureBase.Base_10ms: timeBase = 0.01; break;																// 10ms
							case (byte)DXMEnums.ExposureBase.Base_100ms: timeBase = 0.1; break;																// 100ms
							case (byte)DXMEnums.ExposureBase.Base_1s: timeBase = 1; break;																	// s
						}
						// Example: an exCounter of 5 with the 10 ms base gives 5 × 0.01 = 0.05.
						double exTime = Convert.ToDouble(value.exCounter) * timeBase;				// t = [How often is the base repeated]: e.g.: [5] * 10ms = [50ms]

						// If exTime > dReadoutTime: EXP mode fails
						if (exTime > dReadoutTime)
						{
							// A rejected value is never stored or sent. The change event is raised
							// anyway so that listeners reread Current and fall back to the old
							// value.
							Logger.Write("ExposureProperty", "Das darf nicht sein: " + exTime.ToString(), Logger.TYPE_INFO);
							base.SendPropChangedEvent(this, new KVL_PropertyEventArgs("Exposure"));
							return;
						}
					}

					// Past the readout check, the value is stored before the device call, as in
					// the other setters.
					base.Current = value;

					// The UpdateMode guard applies only to the device write. The TimeBetweenFrames
					// refresh after this block still runs in update mode and after a swallowed
					// non-argument exception, because the frame interval depends on the exposure
					// time.
					if (device != null && !base.UpdateMode)
					{
						try
						{
							device.Exposure = value;
						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								base.NotImplemented = true;
								Logger.Write("ExposureProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("ExposureProperty", base.Name + " Value out of range: " + value.ToString(),
									Logger.TYPE_ERROR);
								throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
							}
						}
					}

					// update TimeBetweenFrames with new exposure time
					if (baseCtrl != null && device != null && baseCtrl.TimeBetweenFrames != null)
						baseCtrl.TimeBetweenFrames.Current = device.TimeBetweenFrames;
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Repräsentiert eine Brightness-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class BrightnessProperty : KVL_UInt16
	{
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		public BrightnessProperty(ushort currentVal) :
			base("Brightness", currentVal, true)
		{
		}

		public BrightnessProperty(ushort minVal, ushort maxVal, ushort defaultVal, ushort stepSize,
			DXMBaseControl baseCtrl) :
			base("Brightness", minVal, maxVal, defaultVal, stepSize)
		{
			this.baseCtrl = baseCtrl;

			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						// Same read-then-register pattern as the other bound constructors; a read
						// failure disables the property.
						base.Current = device.Brightness;
					}
					catch (NotImplementedException nie)
					{
						base.NotImplemented = true;
						Logger.Write("BrightnessProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						base.Enabled = false;
						Logger.Write("BrightnessProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}
				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		public override ushort Current
		{
			set
			{
				if (this.NotImplemented)
					return;

				if (!this.Equals(value))
				{
					base.Current = value;

					// No UpdateMode check, so every changed value is sent to the device.
					if (device != null)
					{
						try
						{
							device.Brightness = value;
						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								base.NotImplemented = true;
								Logger.Write("BrightnessProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("BrightnessProperty", base.Name + " Value out of range: " + value.ToString(),
									Logger.TYPE_ERROR);

								throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
							}
						}
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Repräsentiert eine Contrast-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class ContrastProperty : KVL_Byte
	{
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		public ContrastProperty(byte currentVal) :
			base("Contrast", currentVal, true)
		{
		}

		public ContrastProperty(byte minVal, byte maxVal, byte defaultVal, byte stepSize,
			DXMBaseControl baseCtrl) :
			base("Contrast", minVal, maxVal, defaultVal, stepSize)
		{
			this.baseCtrl = baseCtrl;

			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						// The contrast byte read from the device replaces the default given to the
						// base constructor.
						base.Current = device.Contrast;
					}
					catch (NotImplementedException nie)
					{
						base.NotImplemented = true;
						Logger.Write("ContrastProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						base.Enabled = false;
						Logger.Write("ContrastProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}
				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		public override byte Current
		{
			set
			{
				if (this.NotImplemented)
					return;

				if (!this.Equals(value))
				{
					base.Current = value;

					if (device != null)
					{
						try
						{
							// Rejected values surface as ArgumentException; other device errors
							// are swallowed after the local value has already changed.
							device.Contrast = value;
						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								base.NotImplemented = true;
								Logger.Write("ContrastProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("ContrastProperty", base.Name + " Value out of range: " + value.ToString(),
									Logger.TYPE_ERROR);

								throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
							}
						}
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Repräsentiert eine Sharpness-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class SharpnessProperty : KVL_Byte
	{
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		public SharpnessProperty(byte currentVal) :
			base("Sharpness", currentVal, true)
		{
		}

		public SharpnessProperty(byte minVal, byte maxVal, byte defaultVal, byte stepSize,
			DXMBaseControl baseCtrl) :
			base("Sharpness", minVal, maxVal, defaultVal, stepSize)
		{
			this.baseCtrl = baseCtrl;

			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						// The sharpness byte read from the device replaces the default given to
						// the base constructor.
						base.Current = device.Sharpness;
					}
					catch (NotImplementedException nie)
					{
						base.NotImplemented = true;
						Logger.Write("SharpnessProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						base.Enabled = false;
						Logger.Write("SharpnessProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}
				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		public override byte Current
		{
			set
			{
				if (this.NotImplemented)
					return;

				if (!this.Equals(value))
				{
					base.Current = value;

					if (device != null)
					{
						try
						{
							// Same write path as Contrast: store locally, then send to the device.
							device.Sharpness = value;
						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								base.NotImplemented = true;
								Logger.Write("SharpnessProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("SharpnessProperty", base.Name + " Value out of range: " + value.ToString(),
									Logger.TYPE_ERROR);

								throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
							}
						}
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Repräsentiert eine LightSource-Eigenschaft, welche an eine DXMCamera gebunden ist.
	/// </summary>
	[Serializable()]
	public class LightSourceProperty : KVL_Enum
	{
		[NonSerialized()]private DXMBaseControl baseCtrl;
		[NonSerialized()]private IDXMDevice2 device;

		public LightSourceProperty(byte currentVal) :
			base("LightSource", currentVal, true)
		{
		}

		/// <summary>
		/// range is the Type passed to KVL_Enum, which uses it together with defaultVal.
		/// </summary>
		public LightSourceProperty(Type range, byte defaultVal, DXMBaseControl baseCtrl) :
			base("LightSource", range, defaultVal)
		{
			this.baseCtrl = baseCtrl;

			if (baseCtrl != null)
			{
				device = baseCtrl.dxm2Control;

				if (device != null)
				{
					try
					{
						base.Current = device.LightSource;
					}
					catch (NotImplementedException nie)
					{
						base.NotImplemented = true;
						Logger.Write("LightSourceProperty",
							nie.TargetSite.ToString() + ": " + nie.Message +
							" \n" + nie.StackTrace, Logger.TYPE_INFO);
					}
					catch (Exception ex)
					{
						base.Enabled = false;
						Logger.Write("LightSourceProperty",
							ex.TargetSite.ToString() + ": " + ex.Message +
							" \n" + ex.StackTrace, Logger.TYPE_INFO);
					}
				}

				// add this object to the list of class properties
				baseCtrl.propList.Add(this);
			}
		}

		#region ICoInterface

		public override byte Current
		{
			set
			{
				if (this.NotImplemented)
					return;

				if (!this.Equals(value))
				{
					base.Current = value;

					if (device != null)
					{
						try
						{
							// A new light source changes the device's colour balance, so
							// ColorBalanceRGB is reloaded right after a successful write.
							device.LightSource = value;

							// update ColorBalanceRGB
							if (baseCtrl.ColorBalanceRGB != null)
							{
								// UpdateMode is raised around the assignment so that a setter that
								// honours it (as Gain and Exposure do) stores the device's value
								// without writing it back.
								baseCtrl.ColorBalanceRGB.UpdateMode = true;
								baseCtrl.ColorBalanceRGB.Current = device.ColorBalanceRGB;
								// This reset runs only if the read and the assignment above did
								// not throw.
								baseCtrl.ColorBalanceRGB.UpdateMode = false;
							}

						}
						catch (Exception ex)
						{
							if (ex is NotImplementedException)
							{
								base.NotImplemented = true;
								Logger.Write("LightSourceProperty",
									ex.TargetSite.ToString() + ": " + ex.Message +
									" \n" + ex.StackTrace, Logger.TYPE_INFO);
							}
							if (ex is ArgumentException)
							{
								Logger.Write("LightSourceProperty", base.Name + " Value out of range: " + value.ToString(),
									Logger.TYPE_ERROR);

								throw new ArgumentException(base.Name + " Value out of range: " + value.ToString(), ex);
							}
						}
					}
				}
			}
		}

		#endregion
	}
}
