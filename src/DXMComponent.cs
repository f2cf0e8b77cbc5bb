/*
 * Opens a DXMFilter for a profile string, finds its camera object and its raw frame source, and
 * shuts the filter down again when the profile changes. Setting Profile runs CloseDXMFilter and
 * then OpenDXMFilter. After a successful open, the component builds a camera control and a
 * statistics engine and registers itself for raw frames. Each frame goes through RawDataCB to the
 * statistics engine and then raises ImageReceive. GetROA uses the camera control's image size,
 * measure window and line generator positions to give the statistics region. Every state change is
 * announced through SendComponentStateChanged so that panels can attach to or release the camera
 * control.
 */
using System;
using System.ComponentModel;
using DirectShowLib;
using de.belderio.VideoLibrary;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;
using de.belderio.VideoLibrary.Controls.General;
using KVL_DXM;

namespace de.belderio.VideoLibrary.Source.DXM.Controls
{
	[ToolboxItem(true)]
	public class DXMComponent : FilterComponent, de.belderio.VideoLibrary.Helpers.IROASource, de.belderio.VideoLibrary.Helpers.IRawDataCallback
	{
		#region Member variables and properties

		/// <summary>
		/// Stays null until Profile is given a non-null value. Setting Profile to null closes the
		/// filter but keeps the previous string here.
		/// </summary>
		string profile = null;
		object fumoDevice = null;
		DXMBaseControl bc = null;
		/// <summary>
		/// Taken from the frame grabber's DirectShow filter when the filter opens.
		/// </summary>
		de.belderio.VideoLibrary.Helpers.IRawDataSource datasource;
		de.belderio.VideoLibrary.Helpers.StatisticEngine statisticControl = null;
		
		public delegate void ImageReceiveHandler(object sender, System.EventArgs e);
		public ImageReceiveHandler ImageReceive;


		
		#endregion


		
		#region Methods
		/// <summary>
		/// Does nothing unless both a profile and a filter exist. The first try block covers
		/// opening. The second covers setup after opening, and any failure there closes the filter
		/// again before the exception is rethrown.
		/// </summary>
		void OpenDXMFilter()
		{
			if ((profile != null) && (Filter != null))
			{
				Logger.Write("DXMComponent", "OpenDXMFilter", Logger.TYPE_INFO);

				// Set right after Open returns, so that a failed Open is not followed by a Close.
				bool opened = false;
				try
				{
                    (Filter as DXMFilter).Open(profile);
                    opened = true;
                    (Filter as DXMFilter).FindObject("Camera", out fumoDevice);
				
					datasource = (Filter as DXMFilter).FrameGrabberFilter.FilterImpl.DsFilter 
						as de.belderio.VideoLibrary.Helpers.IRawDataSource;

				}
				catch (Exception e)
				{ 
					Logger.Write("DXMFilter", "Open:" + e.Message, Logger.TYPE_ERROR); 				
					if (opened)
						(Filter as DXMFilter).Close();
					throw;
				}

				try
				{
					de.belderio.VideoLibrary.Helpers.IProfileParser iparser = new de.belderio.VideoLibrary.Helpers.ProfileParser();
					iparser.ProfileString = profile;

					// A camera name of "null" in any letter case marks the component initialized
					// without a camera control, statistics engine or frame callback. It returns
					// without raising the state event.
					if (iparser.CamName.ToLower() == "null")
					{
						Initialized = true;
						return;
					}
					
					// The second argument says whether the source delivers YUV422, judged from the
					// camera's device name and the profile's frame grabber name.
					bc = new DXMBaseControl(Filter, 
						(Filter as DXMFilter).IsYUV422Source((fumoDevice as IGufi).DeviceName, iparser.FGName));

					statisticControl = new de.belderio.VideoLibrary.Helpers.StatisticEngine(this);
					// Registered after the statistics engine exists, so frames that arrive at once
					// already reach it.
					datasource.SetCallback(this);

					Initialized = true;
					// Raised only after Initialized is true, so handlers such as the exposure
					// panel can fetch the camera controls at once.
					SendComponentStateChanged(this, new ComponentStateEventArgs(Initialized));
				}
				catch (Exception e)					
				{
					Logger.Write("DXMFilter", "After Open:" + e.Message, Logger.TYPE_ERROR); 
					(Filter as DXMFilter).Close();	
					throw;
				}
			}
		}
		
		/// <summary>
		/// Shuts the camera control down before closing the filter, drops it and the statistics
		/// engine, then raises the state event so panels drop their control references.
		/// </summary>
		void CloseDXMFilter()
		{
			if ((Filter != null) && Initialized)
			{
				Logger.Write("DXMComponent", "CloseDXMFilter", Logger.TYPE_INFO);

				// bc is null when the profile's camera was "null", but Initialized is still true
				// in that case.
				if (bc != null)
					bc.Shutdown();
				
				(Filter as DXMFilter).Close();
				bc = null;
				statisticControl = null;
				Initialized = false;
				SendComponentStateChanged(this, new ComponentStateEventArgs(Initialized));
			}
		}
		#endregion

		#region Events
		protected void OnImageReceive()
		{
			if (ImageReceive != null)
				ImageReceive(this, null);
		}

		#endregion


		public DXMComponent()
		{
		}

		public DXMComponent(System.ComponentModel.IContainer container) : base(container)
		{
		}

		public override IFilter CreateFilter()
		{
			return new DXMFilter();
		}

	
		public string Profile
		{
			get
			{
				return profile;
			}
			// In design mode only the profile string is stored, and no filter is opened or closed.
			set
			{
				// close FilterGraph only if we are not in designmode
				if(!DesignMode)
					try
					{
						CloseDXMFilter();
					}
					catch (Exception)
					{
						Logger.Write("DXMComponent", "Unable to close Filter " + Filter.ToString() + " (" + profile + ")", Logger.TYPE_ERROR);
						throw;
					} 

				if (value != null)
				{
					profile = value;
					// open FilterGraph only if we are not in DesignMode
					if(!DesignMode)
						try
						{
							OpenDXMFilter();
						}
						catch (Exception)
						{
							Logger.Write("DXMComponent", "Unable to open Filter " + Filter.ToString() + " (" + profile + ")", Logger.TYPE_ERROR);
							throw;
						}					
				}
			}
		}


		public DXMBaseControl BaseCameraControl 
		{ 
			get 
			{
				return bc;
			}
		}

		public de.belderio.VideoLibrary.Helpers.StatisticEngine BaseStatisticControl
		{
			get 
			{
				return statisticControl;
			}
		}
		#region Implementation of IROASource:

		/// <summary>
		/// Needs bc, so it works only after a real camera profile has opened. In Frame mode with
		/// 1x1 binning, measure window 0 is shrunk by 4 pixels on every side. For example, a window
		/// from (10,20) to (109,219) gives x=14, y=24, cx=92 and cy=192. With other binning the
		/// whole image is used.
		/// </summary>
		public void GetROA(out int x, out int y, out int cx, out int cy, de.belderio.VideoLibrary.Helpers.StatisticMode mode)
		{
			x = y = 0;
			cx = (int)(bc.ImageSize.Current.w);
			cy = (int)(bc.ImageSize.Current.h);
			if (mode == de.belderio.VideoLibrary.Helpers.StatisticMode.Frame)
			{
				if ((bc.Binning.Current.hBinning == 1) &&
					(bc.Binning.Current.vBinning == 1))
				{
					KArea area = bc.MeasureWindow(0).Current;
					x = area.start.x +4 ;
					y = area.start.y+4;
					cx = area.end.x - area.start.x +1-8 ;
					cy = area.end.y - area.start.y+1 -8;
				}
				else
				{
					x = y = 0;
					cx = (int)(bc.ImageSize.Current.w);
					cy = (int)(bc.ImageSize.Current.h);
				}
			}
			else
				if (mode == de.belderio.VideoLibrary.Helpers.StatisticMode.Line)
			{
				KVL_Position start = bc.LineGeneratorPosition(0);
				KVL_Position end = bc.LineGeneratorPosition(1);
				int start_x = start.Current.x;
				int start_y = start.Current.y;
				int end_x = end.Current.x;
				int end_y = end.Current.y;
					
				if (bc.Binning.Current.hBinning == 1 && bc.Binning.Current.vBinning == 1)
				{
					// The endpoints are swapped so that the start has the smaller x. y is not
					// reordered, so cy may come out negative.
					if (end_x < start_x) 
					{
						// Tausch
						int help_x = start_x;
						int help_y = start_y;
						start_x	= end_x;
						start_y	= end_y;
						end_x	= help_x;
						end_y	= help_y;
					}
					cx = end_x - start_x;
					cy = end_y - start_y;
					
					// A run of more than one pixel drops both endpoints. For example,
					// (10,50)→(20,60) gives x=11 and cx=8. For a run of 0 or 1 pixel the width
					// becomes 0, and x sits one pixel beside start_x.
					if (Math.Abs(cx) > 1) 
					{
						x = start_x + 1;
						cx = cx -2;
					}
					else
						if (start_x < end_x) 
						{
							x = start_x -1;
							cx = 0;
						}
						else
						{
							x = start_x + 1;
							cx = 0;
						}
					
					if (cy > 1) 
					{
						y = start_y + 1;
						cy = cy - 2;
					}
					else
						if (cy < -1) 
					{
						y = start_y -1 ;
						cy = cy + 2;
					}
					else
						if (start_y < end_y)
					{
						y = start_y - 1;
						cy = 0; 
					}
					else
					{
						y = start_y + 1;
						cy = 0; 
					}
					
					
				}
				else
				{
					// With binning, a full-width horizontal line through the middle row is used.
					// For example, 640x480 gives y=240 and cx=640.
					x = 0;
					y = (int)(bc.ImageSize.Current.h)/2;
					cx = (int)(bc.ImageSize.Current.w);
					cy = 0;
				}				
			}
		}
		#endregion

		#region IRawDataCallback-Member
		/// <summary>
		/// Frames are sent to the statistics engine only while one exists. ImageReceive is still
		/// raised for every frame, and 0 is always returned.
		/// </summary>
		public int RawDataCB(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
		{
			if (statisticControl != null)
				statisticControl.RawDataCB(width, height, codec, pBuffer, BufferLen);
			OnImageReceive();
			return 0;
		}
		#endregion
	}
}
