/*
 * Wraps individual settings of an IDXMDevice2 camera device, reached through a DXMBaseControl, as
 * KVL value objects (enum, bool, area, uint and byte) that hold a local copy of each value. When
 * built with a base control, an object registers itself in that control's propList and, in most
 * classes, reads the device's current value once. Writing Current stores the value locally first
 * and then pushes it to the device. A NotImplementedException from the device sets NotImplemented,
 * after which writes do nothing; an ArgumentException is rethrown with the name and value, and any
 * other exception is logged and rethrown. The three settings classes unlink the control's
 * dynLinkControl around the device write, and loading settings re-reads every sibling property
 * through GetAllProperties.
 */
using System;
using System.Diagnostics;

using de.belderio.VideoLibrary.Common;
using DirectShowLib.DxMedia;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	#region Public classes

	#region LoadSettings
	/// <summary>
	/// Enum property whose write tells the device to load a stored settings set and then refreshes
	/// the other properties of the same base control from the device.
	/// </summary>
	[Serializable]
	public class LoadSettingsProperty : KVL_Enum
	{
		/// <summary>
		/// Not serialized, so after deserialization both links are null and setting Current only
		/// changes the stored value.
		/// </summary>
		[NonSerialized]
		private DXMBaseControl baseCtrl;
		[NonSerialized]
		private IDXMDevice2	device;

		/// <summary>
		/// Value-only constructor: no base control or device, no registration in propList, so
		/// writes never reach a device.
		/// </summary>
		public LoadSettingsProperty( byte currentVal ) : 
			base( "LoadSettings", currentVal, true )
		{
		}

		/// <summary>
		/// Unlike most classes here, this constructor does not read a value from the device, so
		/// Current starts at defaultVal.
		/// </summary>
		public LoadSettingsProperty( Type range, byte defaultVal, DXMBaseControl baseCtrl ) : 
			base( "LoadSettings", range, defaultVal )
		{
			this.baseCtrl = baseCtrl;
			FormatChanging = true; // The LoadSettings property affects image properties as size, bitrate, etc.

			// A null base control leaves device null as well, and the object is not added to
			// propList.
			if( baseCtrl != null )
			{
				device = baseCtrl.dxm2Control;

				// Registration lets the base control reach this property through its propList.
				baseCtrl.propList.Add( this );
			}
		} // LoadSettingsProperty

		public override byte Current
		{
			set
			{
				// After a NotImplementedException has been seen, later writes return here without
				// even updating the stored value.
				if( NotImplemented )
					return;

				// The stored value is changed before the device write, so it stays changed even
				// when the write below throws.
				base.Current = value;

				if( device != null )
				{
					// linkState keeps what Unlink returned; the finally block relinks only when it
					// was true, so a link that was not active before is not opened.
					bool linkState = false;
					try
					{ 
						if( baseCtrl.dynLinkControl != null )
						{
							linkState = baseCtrl.dynLinkControl.Unlink();
						} // if

						// Loading can change many device settings, so GetAllProperties runs right
						// after it, and only when the load call did not throw.
						device.LoadSettings = value;
						GetAllProperties();
					} 
					catch( Exception e )
					{
						// A NotImplementedException is logged at info level and swallowed: it is
						// not an ArgumentException, and the last check excludes it, so nothing is
						// rethrown.
						if( e is NotImplementedException )
						{
							Logger.Write( "LoadSettingsProperty" , e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
							NotImplemented = true;
						} // if
						// An ArgumentException is rethrown with the name and value; any other
						// exception is logged and passed on unchanged.
						if( e is ArgumentException )
						{
							Logger.Write( "LoadSettingsProperty" , Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING );
							throw new ArgumentException( Name + " Value out of range: " + value.ToString(), e );
						} // if
						if( !( e is NotImplementedException ) )
						{
							Logger.Write( "LoadSettingsProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR );
							throw;
						} // if
					} // catch
					finally
					{
						// Also runs when LoadSettings or GetAllProperties throws, so a failed
						// load does not leave the video unlinked.
						if( linkState && baseCtrl.dynLinkControl != null )
						{
							baseCtrl.dynLinkControl.Link();
						} // if
					} // finally
				} // if
			} // set
		} // Current

		// Reads all property values from interface
		// The regarding control objects are created with a default range and value.
		//  Later on filter properties (video settings) are set - the cotresponding
		//  control object may be unavailable then. 
		public void GetAllProperties()
		{
			// Each sibling is null-checked and read in its own try block with an empty catch, so a
			// property the device cannot report is skipped and the remaining ones are still read.
			// Assigning Current goes through each sibling's own setter; for the classes shown
			// below that compare values first, a value read back unchanged is not written to the
			// device again.
			if( baseCtrl.PacketSize != null )
				try
				{
					baseCtrl.PacketSize.Current = device.PacketSize;
				}
				catch( Exception ){}
			if( baseCtrl.AET != null )
				try
				{
					// Boolean siblings are filled by passing the device's value through
					// Convert.ToBoolean.
					baseCtrl.AET.Current = Convert.ToBoolean( device.AET );
				}
				catch( Exception ){}
			if( baseCtrl.AGC != null )
			try
			{
				baseCtrl.AGC.Current = Convert.ToBoolean( device.AGC );
			}
			catch( Exception ){}
			if( baseCtrl.AutomaticLevel != null )
				try
				{
					baseCtrl.AutomaticLevel.Current = device.AutomaticLevel;
				}
				catch( Exception ){}
			if( baseCtrl.Gain != null )
				try
				{
					baseCtrl.Gain.Current = device.Gain;
				}
				catch( Exception ){}
			if( baseCtrl.Brightness != null )
				try
				{
					baseCtrl.Brightness.Current = device.Brightness;
				}
				catch( Exception ){}
			if( baseCtrl.Contrast != null )
				try
				{
					baseCtrl.Contrast.Current = device.Contrast;
				}
				catch( Exception ){}
			if( baseCtrl.Sharpness != null )
				try
				{
					baseCtrl.Sharpness.Current = device.Sharpness;
				}
				catch( Exception ){}
			if( baseCtrl.GammaIndex != null )
				try
				{
					baseCtrl.GammaIndex.Current = device.GammaIndex;
				}
				catch( Exception ){}
			if( baseCtrl.Binning != null )
				try
				{
					baseCtrl.Binning.Current = device.Binning;
				}
				catch( Exception ){}
			if( baseCtrl.ReadoutTime != null )
				try
				{
					baseCtrl.ReadoutTime.Current = device.ReadoutTime;
				}
				catch( Exception ){}
			if( baseCtrl.TimeBetweenFrames != null )
				try
				{
					baseCtrl.TimeBetweenFrames.Current = device.TimeBetweenFrames;
				}
				catch( Exception ){}
			if( baseCtrl.ExposureMode != null )
				try
				{
					baseCtrl.ExposureMode.Current = device.ExposureMode;
				}
				catch( Exception ){}
			if( baseCtrl.Exposure != null )
				try
				{
					baseCtrl.Exposure.Current = device.Exposure;
				}
				catch( Exception ){}
			// Line generators, measure windows and readout area domains are looked up by index,
			// and each index is null-checked and read separately.
			if( baseCtrl.LineGeneratorShow( 0 ) != null )
				try
				{
					baseCtrl.LineGeneratorShow( 0 ).Current = Convert.ToBoolean( device.get_LGShow( 0 ) );
				}
				catch( Exception ){}
			if( baseCtrl.LineGeneratorShow( 1 ) != null )
				try
				{
					baseCtrl.LineGeneratorShow( 1 ).Current = Convert.ToBoolean( device.get_LGShow( 1 ) );
				}
				catch( Exception ){}
			if( baseCtrl.LineGeneratorSize != null )
				try
				{
					baseCtrl.LineGeneratorSize.Current = device.LGSize;
				}
				catch( Exception ){}
			if( baseCtrl.LineGeneratorStyle( 0 ) != null )
				try
				{
					baseCtrl.LineGeneratorStyle( 0 ).Current = device.get_LGStyle( 0 );
				}
				catch( Exception ){}
			if( baseCtrl.LineGeneratorStyle( 1 ) != null )
				try
				{
					baseCtrl.LineGeneratorStyle( 1 ).Current = device.get_LGStyle( 1 );
				}
				catch( Exception ){}
			if( baseCtrl.LineGeneratorPosition( 0 ) != null )
				try
				{
					baseCtrl.LineGeneratorPosition( 0 ).Current = device.get_LGPosition( 0 );
				}
				catch( Exception ){}
			if( baseCtrl.LineGeneratorPosition( 1 ) != null )
				try
				{
					baseCtrl.LineGeneratorPosition( 1 ).Current = device.get_LGPosition( 1 );
				}
				catch( Exception ){}
			if( baseCtrl.MeasureFrameColor != null )
				try
				{
					baseCtrl.MeasureFrameColor.Current = device.MeasureFrameColor;
				}
				catch( Exception ){}
			if( baseCtrl.MeasureWindow( 0 ) != null )
				try
				{
					baseCtrl.MeasureWindow( 0 ).Current = device.get_MeasureWindow( 0 );
				}
				catch( Exception ){}
			if( baseCtrl.MeasureWindow( 1 ) != null )
				try
				{
					baseCtrl.MeasureWindow( 1 ).Current = device.get_MeasureWindow( 1 );
				}
				catch( Exception ){}
			if( baseCtrl.ShowMeasureFrame != null )
				try
				{
					// ShowMeasureFrame is an int on the device (see its setter below);
					// Convert.ToBoolean turns 0 into false and any other number into true.
					baseCtrl.ShowMeasureFrame.Current = Convert.ToBoolean( device.ShowMeasureFrame );
				}
				catch( Exception ){}
			// Readout area domains are read in the order min, max, active, and the readout area itself
			// after them.
			if( baseCtrl.ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.min ) != null )
				try
				{
					// The enum member is cast to int because ReadoutAreaDomain and
					// get_ReadoutAreaDomain take a plain index.
					baseCtrl.ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.min ).Current = device.get_ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.min );
				}
				catch( Exception ){}
			if( baseCtrl.ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.max ) != null )
				try
				{
					baseCtrl.ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.max ).Current = device.get_ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.max );
				}
				catch( Exception ){}
			if( baseCtrl.ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.active ) != null )
				try
				{
					baseCtrl.ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.active ).Current = device.get_ReadoutAreaDomain( (int)DXMEnums.ReadoutAreaIndexV20.active );
				}
				catch( Exception ){}
			if( baseCtrl.ReadoutArea != null )
				try
				{
					baseCtrl.ReadoutArea.Current = device.ReadoutArea;
				}
				catch( Exception ){}
			if( baseCtrl.FrameMask != null )
				try
				{
					baseCtrl.FrameMask.Current = device.FrameMask;
				}
				catch( Exception ){}
			if( baseCtrl.ImageSize != null )
				try
				{
					baseCtrl.ImageSize.Current = device.ImageSize;
				}
				catch( Exception ){}
			if( baseCtrl.AutoWhiteset != null )
				try
				{
					baseCtrl.AutoWhiteset.Current = device.AutoWhiteset;
				}
				catch( Exception ){}
			if( baseCtrl.ColorBalanceRGB != null )
				try
				{
					baseCtrl.ColorBalanceRGB.Current = device.ColorBalanceRGB;
				}
				catch( Exception ){}
			if( baseCtrl.ColorCoding != null )
				try
				{
					baseCtrl.ColorCoding.Current = device.ColorCoding;
				}
				catch( Exception ){}
			if( baseCtrl.ColorSaturation != null )
				try
				{
					baseCtrl.ColorSaturation.Current = device.ColorSaturation;
				}
				catch( Exception ){}
			if( baseCtrl.LightSource != null )
				try
				{
					baseCtrl.LightSource.Current = device.LightSource;
				}
				catch( Exception ){}
			if( baseCtrl.OutputEnable != null )
				try
				{
					baseCtrl.OutputEnable.Current = Convert.ToBoolean( device.OutputEnable );
				}
				catch( Exception ){}
			if( baseCtrl.PatternGenerator != null )
				try
				{
					baseCtrl.PatternGenerator.Current = device.PatternGenerator;
				}
				catch( Exception ){}
			if( baseCtrl.Trigger != null )
				try
				{
					baseCtrl.Trigger.Current = Convert.ToBoolean( device.Trigger );
				}
				catch( Exception ){}
			if( baseCtrl.TriggerTimer != null )
				try
				{
					baseCtrl.TriggerTimer.Current = device.TriggerTimer;
				}
				catch( Exception ){}
		} // GetAllProperties
		} // LoadSettingsProperty
	#endregion LoadSettings

	#region SaveSettings
	/// <summary>
	/// Enum property whose write tells the device to store its current settings under the given
	/// value; nothing is re-read afterwards.
	/// </summary>
	[Serializable]
	public class SaveSettingsProperty : KVL_Enum
	{
		/// <summary>
		/// Not serialized; both fields stay null for the value-only constructor.
		/// </summary>
		[NonSerialized]
		private DXMBaseControl baseCtrl;
		[NonSerialized]
		private IDXMDevice2	device;

		public SaveSettingsProperty( byte currentVal ) : 
			base( "SaveSettings", currentVal, true )
		{
		}

		/// <summary>
		/// No device read happens here, so Current starts at defaultVal.
		/// </summary>
		public SaveSettingsProperty( Type range, byte defaultVal, DXMBaseControl baseCtrl ) : 
			base( "SaveSettings", range, defaultVal )
		{
			this.baseCtrl = baseCtrl;

			if( baseCtrl != null )
			{
				device = baseCtrl.dxm2Control;

				baseCtrl.propList.Add( this );
			}
		} // SaveSettingsProperty

		public override byte Current
		{
			set
			{
				// With NotImplemented set, writes are ignored entirely.
				if( NotImplemented )
					return;

				// There is no comparison with the stored value, so writing the same value again
				// still triggers a device save.
				base.Current = value;

				if( device != null)
				{
					bool linkState = false;
					try
					{ 
						if( baseCtrl.dynLinkControl != null )
						{
							// The dynamic link is suspended for the save and restored in the
							// finally block only if Unlink reported it was linked.
							linkState = baseCtrl.dynLinkControl.Unlink();
						} // if

						device.SaveSettings = value;
					} 
					catch( Exception e )
					{
						if( e is NotImplementedException )
						{
							Logger.Write( "SaveSettingsProperty" , e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
							NotImplemented = true;
						} // if
						// Range errors from the device are logged as warnings and rethrown as a
						// new ArgumentException that names the property and the rejected value.
						if( e is ArgumentException )
						{
							Logger.Write( "SaveSettingsProperty" , Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING );
							throw new ArgumentException( Name + " Value out of range: " + value.ToString(), e );
						} // if
						if( !( e is NotImplementedException ) )
						{
							Logger.Write( "SaveSettingsProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR );
							throw;
						} // if
					} // catch
					finally
					{
						if( linkState && baseCtrl.dynLinkControl != null )
						{
							baseCtrl.dynLinkControl.Link();
						} // if
					} // finally
				} // if
			} // set
		} // Current
	} // SaveSettingsProperty
	#endregion SaveSettings

	#region StartupSettings
	/// <summary>
	/// Enum property mirroring the device's startup settings selection; unlike Load and Save, it
	/// reads the device value at construction and only writes changed values.
	/// </summary>
	[Serializable]
	public class StartupSettingsProperty : KVL_Enum
	{
		[NonSerialized]
		private DXMBaseControl baseCtrl;
		[NonSerialized]
		private IDXMDevice2	device;

		public StartupSettingsProperty( byte currentVal ) : 
			base( "StartupSettings", currentVal, true )
		{
		}

		/// <summary>
		/// Construction outcomes: on success Current holds the device value; a
		/// NotImplementedException sets NotImplemented, so later writes are ignored; any other
		/// failure only clears Enabled, so later writes still try the device.
		/// </summary>
		public StartupSettingsProperty( Type range, byte defaultVal, DXMBaseControl baseCtrl ) :
			base( "StartupSettings", range, defaultVal )
		{
			this.baseCtrl = baseCtrl;
			if( baseCtrl != null )
			{
				device = baseCtrl.dxm2Control;
				if( device != null )
				{
					try
					{
						// base.Current is used so the read value is stored without running this
						// class's setter, which would write it straight back to the device.
						base.Current = device.StartupSettings;
					}
					catch( NotImplementedException ex )
					{
						NotImplemented = true;
						Logger.Write( "StartupSettingsProperty" , ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_INFO );
					}
					catch( Exception e )
					{
						Enabled = false;
						Logger.Write( "StartupSettingsProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
					}
				} // if

				// Registration happens even if the read failed, so the base control still lists
				// the property.
				baseCtrl.propList.Add( this );
			} // if
		} // StartupSettingsProperty
 
		public override byte Current
		{
			set
			{
				if( NotImplemented )
					return;

				// The write is skipped when base.Equals reports the value as unchanged, so
				// repeated writes of the same selection do not touch the device or the link.
				if( ! base.Equals( value ) )
				{
					base.Current = value;

					if( device != null )
					{
						bool linkState = false;
						try
						{ 
							if( baseCtrl.dynLinkControl != null )
							{
								// The link is suspended while the startup selection is written and
								// restored in the finally block.
								linkState = baseCtrl.dynLinkControl.Unlink();
							} // if

							device.StartupSettings = value;
						} 
						catch( Exception e )
						{
							if( e is NotImplementedException )
							{
								Logger.Write( "StartupSettingsProperty" , e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
								NotImplemented = true;
							} // if
							if( e is ArgumentException )
							{
								Logger.Write( "StartupSettingsProperty" , Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING );
								throw new ArgumentException( Name + " Value out of range: " + value.ToString(), e );
							} // if
							if( !( e is NotImplementedException ) )
							{
								Logger.Write( "StartupSettingsProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR );
								throw;
							} // if
						} // catch
						finally
						{
							if( linkState && baseCtrl.dynLinkControl != null )
							{
								baseCtrl.dynLinkControl.Link();
							} // if
						} // finally
					} // if
				} // if
			} // set
		} // Current
	} // StartupSettingsProperty
	#endregion StartupSettings

	#region ShowMeasureFrame
	/// <summary>
	/// Bool property for the measure frame display; the device stores the flag as an int, and no
	/// dynamic link handling is done around writes.
	/// </summary>
	[Serializable]
	public class ShowMeasureFrameProperty : KVL_Bool
	{
		[NonSerialized]
		private DXMBaseControl baseCtrl;
		[NonSerialized]
		private IDXMDevice2	device;

		public ShowMeasureFrameProperty( bool currentVal ) : 
			base( "ShowMeasureFrame", currentVal, true )
		{
		}

		/// <summary>
		/// defaultVal is used only when the device read below fails or no device exists.
		/// </summary>
		public ShowMeasureFrameProperty( bool defaultVal, DXMBaseControl baseCtrl ) : 
			base( "ShowMeasureFrame", defaultVal )
		{
			this.baseCtrl = baseCtrl;
			if( baseCtrl != null )
			{
				device = baseCtrl.dxm2Control;
				if( device != null )
				{
					try
					{
						// Reading through base.Current avoids the overridden setter, which would
						// push the value back to the device.
						base.Current = Convert.ToBoolean( device.ShowMeasureFrame );
					}
					catch( NotImplementedException ex )
					{
						NotImplemented = true;
						Logger.Write( "ShowMeasureFrameProperty" , ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_INFO );
					}
					catch( Exception e )
					{
						Enabled = false;
						Logger.Write( "ShowMeasureFrameProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
					}
				} // if

				baseCtrl.propList.Add( this );
			} // if
		} // ShowMeasureFrameProperty

		public override bool Current
		{
			set
			{
				if( NotImplemented )
					return;

				// Unchanged values are neither stored nor sent to the device.
				if( ! base.Equals( value ) )
				{
					base.Current = value;

					if( device != null )
					{
						try
						{ 
							// Convert.ToInt32 sends true as 1 and false as 0.
							device.ShowMeasureFrame = Convert.ToInt32( value );
						} 
						catch( Exception e )
						{
							if( e is NotImplementedException )
							{
								Logger.Write( "ShowMeasureFrameProperty" , e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
								NotImplemented = true;
							} // if
							if( e is ArgumentException )
							{
								Logger.Write( "ShowMeasureFrameProperty" , Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING );
								throw new ArgumentException( Name + " Value out of range: " + value.ToString(), e );
							} // if
							if( !( e is NotImplementedException ) )
							{
								Logger.Write( "ShowMeasureFrameProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR );
								throw;
							} // if
						} // catch
					} // if
				} // if
			} // set
		} // Current
	} // ShowMeasureFrameProperty
	#endregion ShowMeasureFrame

	#region MeasureFrameColor
	/// <summary>
	/// Enum property for the color of the measure frame, read at construction and written to the
	/// device only when the value changes.
	/// </summary>
	[Serializable]
	public class MeasureFrameColorProperty : KVL_Enum
	{
		[NonSerialized]
		private DXMBaseControl baseCtrl;
		[NonSerialized]
		private IDXMDevice2	device;

		public MeasureFrameColorProperty( byte currentVal ) : 
			base( "MeasureFrameColor", currentVal, true )
		{
		}

		/// <summary>
		/// range is passed to KVL_Enum as the enum type that bounds the allowed values; defaultVal
		/// stays only if the device read fails or there is no device.
		/// </summary>
		public MeasureFrameColorProperty( Type range, byte defaultVal, DXMBaseControl baseCtrl ) : 
			base( "MeasureFrameColor", range, defaultVal )
		{
			this.baseCtrl = baseCtrl;
			if( baseCtrl != null )
			{
				device = baseCtrl.dxm2Control;
				if( device != null )
				{
					try
					{
						base.Current = device.MeasureFrameColor;
					}
					catch( NotImplementedException ex )
					{
						NotImplemented = true;
						Logger.Write( "MeasureFrameColorProperty" , ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_INFO );
					}
					catch( Exception e )
					{
						Enabled = false;
						Logger.Write( "MeasureFrameColorProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
					}
				} // if

				baseCtrl.propList.Add( this );
			} // if
		} // MeasureFrameColorProperty

		public override byte Current
		{
			set
			{
				if( NotImplemented )
					return;

				// base.Equals decides whether the new byte differs from the stored one; equal
				// values cause no device call.
				if( ! base.Equals( value ) )
				{
					base.Current = value;

					if( device != null)
					{
						try
						{ 
							// The byte is passed unchanged; the device may answer with an
							// ArgumentException, which is rethrown below with the property name.
							device.MeasureFrameColor = value;
						} 
						catch( Exception e )
						{
							if( e is NotImplementedException )
							{
								Logger.Write( "MeasureFrameColorProperty" , e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
								NotImplemented = true;
							} // if
							if( e is ArgumentException )
							{
								Logger.Write( "MeasureFrameColorProperty" , Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING );
								throw new ArgumentException( Name + " Value out of range: " + value.ToString(), e );
							} // if
							if( !( e is NotImplementedException ) )
							{
								Logger.Write( "MeasureFrameColorProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR );
								throw;
							} // if
						} // catch
					} // if
				} // if
			} // set
		} // Current
	} // MeasureFrameColorProperty
	#endregion MeasureFrameColor

	#region MeasureWindow
	/// <summary>
	/// Area property for one of several measure windows, chosen by index, read at construction and
	/// written with an indexed device call when it changes.
	/// </summary>
	[Serializable]
	public class MeasureWindowProperty : KVL_Area
	{
		[NonSerialized]
		private DXMBaseControl baseCtrl;
		[NonSerialized]
		private IDXMDevice2	device;
		/// <summary>
		/// Unlike baseCtrl and device, the index is serialized, so a deserialized instance keeps
		/// its window number.
		/// </summary>
		private int	index;

		public MeasureWindowProperty( int index, KArea currentVal ) : 
			base( "MeasureWindow", currentVal, true )
		{
			this.index = index;
		}

		/// <summary>
		/// min, max and stepSize go to the KVL_Area base; defaultVal is replaced by the device's
		/// window when the read succeeds.
		/// </summary>
		public MeasureWindowProperty( int index, KPosition min, KPosition max, KArea defaultVal, int stepSize, DXMBaseControl baseCtrl ) : 
			base( "MeasureWindow", min, max, stepSize, defaultVal )
		{
			this.baseCtrl = baseCtrl;
			this.index = index;
			if( baseCtrl != null )
			{
				device = baseCtrl.dxm2Control;
				if( device != null )
				{
					try
					{
						// get_MeasureWindow takes the same index used later by set_MeasureWindow,
						// so reads and writes address the same window.
						base.Current = device.get_MeasureWindow( index );
					}
					catch( NotImplementedException ex )
					{
						NotImplemented = true;
						Logger.Write( "MeasureWindowProperty" , ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_INFO );
					}
					catch( Exception e )
					{
						Enabled = false;
						Logger.Write( "MeasureWindowProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
					}
				} // if

				baseCtrl.propList.Add( this );
			} // if
		} // MeasureWindowProperty

		public override KArea Current
		{
			set
			{
				if( NotImplemented )
					return;

				// The area is written only when base.Equals reports a difference from the stored
				// area.
				if( ! base.Equals( value ) )
				{
					base.Current = value;

					if( device != null)
					{
						try
						{ 
							// value.ToString() in the messages below depends on how KArea formats
							// itself.
							device.set_MeasureWindow( index, value );
						} 
						catch( Exception e )
						{
							if( e is NotImplementedException )
							{
								Logger.Write( "MeasureWindowProperty" , e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
								NotImplemented = true;
							} // if
							if( e is ArgumentException )
							{
								Logger.Write( "MeasureWindowProperty" , Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING );
								throw new ArgumentException( Name + " Value out of range: " + value.ToString(), e );
							} // if
							if( !( e is NotImplementedException ) )
							{
								Logger.Write( "MeasureWindowProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR );
								throw;
							} // if
						} // catch
					} // if
				} // if
			} // set
		} // Current

		/// <summary>
		/// Exposes the window number so callers can tell the instances in propList apart.
		/// </summary>
		public int Index
		{
			get
			{
				return index;
			} // get
		} // Index
	} // MeasureWindowProperty
	#endregion MeasureWindow

	#region MeasureValues
	/// <summary>
	/// UInt32 property holding a measured value per index; it is filled from the device at
	/// construction, and its setter never writes to the device.
	/// </summary>
	[Serializable]
	public class MeasureValuesProperty : KVL_UInt32
	{
		[NonSerialized]
		private DXMBaseControl baseCtrl;
		[NonSerialized]
		private IDXMDevice2	device;
		/// <summary>
		/// Serialized index selecting which measure value get_MeasureValues returns.
		/// </summary>
		private int	index;

		public MeasureValuesProperty( int index, uint currentVal ) :
			base( "MeasureValues", currentVal, true )
		{
			this.index = index;
		}

		/// <summary>
		/// No range arguments are taken from the caller; the base bounds are fixed in this call.
		/// </summary>
		public MeasureValuesProperty( int index, DXMBaseControl baseCtrl ) :
			base( "MeasureValues", 0, 255, 0 )
		{
			this.baseCtrl = baseCtrl;
			this.index = index;
			if( baseCtrl != null )
			{
				device = baseCtrl.dxm2Control;
				if( device != null )
				{
					try
					{
						// Only this one read copies a device value into the property; later
						// updates come from assignments to Current.
						base.Current = device.get_MeasureValues( index );
					}
					catch( NotImplementedException ex )
					{
						NotImplemented = true;
						Logger.Write( "MeasureValueProperty" , ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_INFO );
					}
					catch( Exception e )
					{
						Enabled = false;
						Logger.Write( "MeasureValuesProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
					}

					// Registration sits inside the device check, so an instance with a base
					// control but no device is not added to propList, unlike the other classes
					// here.
					baseCtrl.propList.Add( this );
				} // if
			} // if
		} // MeasureValuesProperty

		public override uint Current
		{
			set
			{
				if( NotImplemented )
					return;

				if( ! base.Equals( value ) )
				{
					// Only the local value changes; there is no device write and no exception
					// handling in this setter.
					base.Current = value;
				} // if
			} // set
		} // Current

		public int Index
		{
			get
			{
				return index;
			} // get
		} // Index
	} // MeasureValuesProperty
	#endregion MeasureValue

	#region ExposureSequenceMode
	/// <summary>
	/// Byte property for the device's exposure sequence mode, read at construction and written back
	/// when it changes.
	/// </summary>
	[Serializable]
	public class ExposureSequenceModeProperty : KVL_Byte
	{
		[NonSerialized]
		private DXMBaseControl baseCtrl;
		[NonSerialized]
		private IDXMDevice2	device;

		public ExposureSequenceModeProperty( byte currentVal ) : 
			base( "ExposureSequenceMode", currentVal, true )
		{
		}

		/// <summary>
		/// The caller's minVal, maxVal and stepSize go to KVL_Byte with the fourth argument fixed
		/// at 1; the device read below replaces the starting value when it succeeds.
		/// </summary>
		public ExposureSequenceModeProperty( byte minVal, byte maxVal, byte stepSize, DXMBaseControl baseCtrl ) :
			base( "ExposureSequenceMode", minVal, maxVal, 1, stepSize )
		{
			this.baseCtrl = baseCtrl;
			if( baseCtrl != null )
			{
				device = baseCtrl.dxm2Control;
				if( device != null )
				{
					try
					{
						base.Current = device.ExposureSequenceMode;
					}
					catch( NotImplementedException ex )
					{
						NotImplemented = true;
						Logger.Write( "ExposureSequenceModeProperty" , ex.TargetSite.ToString() + ": " + ex.Message + " \n" + ex.StackTrace, Logger.TYPE_INFO );
					}
					catch( Exception e )
					{
						Enabled = false;
						Logger.Write( "ExposureSequenceModeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
					}
				} // if

				baseCtrl.propList.Add( this );
			} // if
		} // ExposureSequenceModeProperty

		public override byte Current
		{
			set
			{
				if( NotImplemented )
					return;

				// A new value is stored and sent only when base.Equals finds it different from the
				// current one.
				if( ! base.Equals( value ) )
				{
					base.Current = value;

					if( device != null)
					{
						try
						{ 
							// The device may reject values with an ArgumentException, which is
							// logged as a warning and rethrown naming the property and value.
							device.ExposureSequenceMode = value;
						} 
						catch( Exception e )
						{
							if( e is NotImplementedException )
							{
								Logger.Write( "ExposureSequenceModeProperty" , e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_INFO );
								NotImplemented = true;
							} // if
							if( e is ArgumentException )
							{
								Logger.Write( "ExposureSequenceModeProperty" , Name + " Value out of range: " + value.ToString(), Logger.TYPE_WARNING );
								throw new ArgumentException( Name + " Value out of range: " + value.ToString(), e );
							} // if
							if( !( e is NotImplementedException ) )
							{
								Logger.Write( "ExposureSequenceModeProperty", e.TargetSite.ToString() + ": " + e.Message + " \n" + e.StackTrace, Logger.TYPE_ERROR );
								throw;
							} // if
						} // catch
					} // if
				} // if
			} // set
		} // Current
	} // ExposureSequenceModeProperty
	#endregion ExposureSequenceMode

	#endregion Public classes
} // de.belderio.VideoLibrary.Source.DXM.Controls
