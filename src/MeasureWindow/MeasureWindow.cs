/*
 * Keeps a WinForms panel and the measuring-window properties of a DXM camera component in step, in
 * both directions. Setting Component subscribes to the component's state event. Once the component
 * is initialized, GetControls fetches the property handles from BaseCameraControl, subscribes to
 * their PropertyChanged events and fills the controls; DxmComponentStateChanged drops every handle
 * and subscription when the component reports it is not initialized. Camera-side changes reach the
 * controls through the *ChangedEvent handlers and the Update* methods, while the check box, mode
 * radio buttons, number boxes and Center button write back, each area going to both window slots.
 * m_SpecificEnabled decides whether the number boxes are live, and m_CurrentAoi holds the readout
 * area that presets, centering and rescaling are measured against.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;
using DirectShowLib;
namespace de.belderio.VideoLibrary.Source.DXM.Controls.MeasureWindow
{
	/// <summary>
	/// Control panel for the measuring window of a DXM camera.
	/// </summary>
	public class MeasureWindow : UserControl
	{

		private DXMComponent m_DXMComponent;
		private KVL_Bool m_ShowMeasureFrameCtrl = null;
		private KVL_Enum m_MeasureFrameColorCtrl = null;
		/// <summary>
		/// Two window slots. Every area this panel writes goes to both slots alike, and the number
		/// boxes show slot 0.
		/// </summary>
		private KVL_Area[] m_MeasureWindowCtrl = new KVL_Area[2] {null, null};
		/// <summary>
		/// Three value slots. UpdateMeasureValues shows slot 1 as Min, slot 0 as Mean and slot 2 as
		/// Max.
		/// </summary>
		private KVL_UInt32[] m_MeasureValuesCtrl = new KVL_UInt32[3] {null, null, null};
		private KVL_Area m_AoiCtrl = null;
		/// <summary>
		/// Start values the constructor puts into the boxes before any camera is attached.
		/// </summary>
		private int m_MX = 0;
		private int m_MY = 0;
		private int m_MW = 10;
		private int m_MH = 10;
		private int m_min = 0;
		private int m_mean = 0;
		private int m_max = 0;
		/// <summary>
		/// True only in Specific mode. It gates the box ValueChanged write-back and the box enabled
		/// state in UpdateMeasureWindow.
		/// </summary>
		private bool m_SpecificEnabled = false;
		/// <summary>
		/// Last readout area seen. Presets and centering use its extent (end minus start), so
		/// window coordinates are relative to the area's origin.
		/// </summary>
		private KArea m_CurrentAoi;

		/// <summary>
		/// Each handler does nothing unless the handles it needs are held, because the Update
		/// method it calls reads them without null checks.
		/// </summary>
		public void ShowMeasureFrameChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (m_ShowMeasureFrameCtrl != null)
			{
				UpdateShowMeasureFrame();
			}
		}

		public void MeasureFrameColorChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (m_MeasureFrameColorCtrl != null)
			{
				UpdateMeasureFrameColor();
			}
		}

		public void MeasureWindowChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (m_MeasureWindowCtrl[0] != null && m_MeasureWindowCtrl[1] != null)
			{
				UpdateMeasureWindow();
			}
		}

		public void MeasureValuesChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (m_MeasureValuesCtrl[0] != null && m_MeasureValuesCtrl[1] != null && m_MeasureValuesCtrl[2] != null)
			{
				UpdateMeasureValues();
			}
		}

		/// <summary>
		/// Both window slots are required because UpdateCurrentAoi writes the rescaled window to
		/// both of them.
		/// </summary>
		public void CurrentAoiChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (m_AoiCtrl != null && m_MeasureWindowCtrl[0] != null && m_MeasureWindowCtrl[1] != null)
			{
				UpdateCurrentAoi();
			}
		}

		private void UpdateShowMeasureFrame()
		{
			//check box
			this.checkBoxShow.Checked = m_ShowMeasureFrameCtrl.Current;
			this.checkBoxShow.Enabled = m_ShowMeasureFrameCtrl.Enabled;
		}

		private void UpdateMeasureFrameColor()
		{
		}

		/// <summary>
		/// Boxes take start and inclusive size: a window from 160 to 479 shows X 160 and W 320.
		/// Setting a NumericUpDown Value outside its 0..2000 range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private void UpdateMeasureWindow()
		{
			KArea m = m_MeasureWindowCtrl[0].Current;
			// Writing these boxes raises their ValueChanged events. The events write back through
			// SetNewArea only while m_SpecificEnabled is true, so it is cleared meanwhile: a box
			// written before the others would send a half-updated window.
			bool specific = this.m_SpecificEnabled;
			this.m_SpecificEnabled = false;
			try
			{
				this.numericUpDownMwX.Value = m.start.x;
				this.numericUpDownMwY.Value = m.start.y;
				this.numericUpDownMwW.Value = m.end.x - m.start.x + 1;
				this.numericUpDownMwH.Value = m.end.y - m.start.y + 1;
			}
			finally
			{
				this.m_SpecificEnabled = specific;
			}
			// Outside Specific mode the enabled state stays as EnableSpecificControls last set it.
			if (this.m_SpecificEnabled == true)
			{
				this.numericUpDownMwX.Enabled = m_MeasureWindowCtrl[0].Enabled;
				this.numericUpDownMwY.Enabled = m_MeasureWindowCtrl[0].Enabled;
				this.numericUpDownMwW.Enabled = m_MeasureWindowCtrl[0].Enabled;
				this.numericUpDownMwH.Enabled = m_MeasureWindowCtrl[0].Enabled;
				this.buttonCenter.Enabled = m_MeasureWindowCtrl[0].Enabled;
				this.buttonDrag.Enabled = m_MeasureWindowCtrl[0].Enabled;
			}
		}

		/// <summary>
		/// Lets Invoke rerun UpdateMeasureValues on the control's thread.
		/// </summary>
		private delegate void UpdateMeasureValuesDelegate();
		private void UpdateMeasureValues()
		{
			// Value events may arrive off the UI thread. Invoke blocks until the UI thread has run
			// the method again, this time taking the else branch.
			if (this.textBoxMin.InvokeRequired)
			{
				this.Invoke(new UpdateMeasureValuesDelegate(this.UpdateMeasureValues));
			}
			else
			{
				this.textBoxMin.Text = m_MeasureValuesCtrl[1].Current.ToString();
				this.textBoxMean.Text = m_MeasureValuesCtrl[0].Current.ToString();
				this.textBoxMax.Text = m_MeasureValuesCtrl[2].Current.ToString();
			}
		}

		private void UpdateCurrentAoi()
		{
			// Only Spot and Integral windows follow the readout area. A Specific window keeps its
			// coordinates when the area changes, but the new area is still kept.
			if (this.m_SpecificEnabled == true)
				m_CurrentAoi = m_AoiCtrl.Current;
			else
			{
				// Keeps the old area as the scaling base before it is replaced.
				KArea aoi = m_CurrentAoi;
				// A base with no positive extent is skipped, so the divisors below are always at
				// least 2.
				if (aoi.end.x - aoi.start.x <= 0)
					return;
				if (aoi.end.y - aoi.start.y <= 0)
					return;
				if (m_AoiCtrl == null)
					return;

				m_CurrentAoi = m_AoiCtrl.Current;
				// Scale factors are the ratio of new to old inclusive sizes. An area going from
				// 0..639 to 0..1279 gives xFact 2.0, so a window from 160 to 479 becomes 320 to
				// 958. Convert.ToInt32 rounds halves to the nearest even number.
				double xFact = System.Convert.ToDouble(m_CurrentAoi.end.x - m_CurrentAoi.start.x + 1)/ System.Convert.ToDouble(aoi.end.x - aoi.start.x + 1);
				double yFact = System.Convert.ToDouble(m_CurrentAoi.end.y - m_CurrentAoi.start.y + 1) / System.Convert.ToDouble(aoi.end.y - aoi.start.y + 1);

				KArea m = m_MeasureWindowCtrl[0].Current;
				m.start.x = System.Convert.ToInt32(m.start.x * xFact);
				m.start.y = System.Convert.ToInt32(m.start.y * yFact);
				m.end.x = System.Convert.ToInt32(m.end.x * xFact);
				m.end.y = System.Convert.ToInt32(m.end.y * yFact);
				m_MeasureWindowCtrl[0].Current = m;
				m_MeasureWindowCtrl[1].Current = m;
			}
		}

		/// <summary>
		/// m_SpecificEnabled is still false here, so setting the boxes below does not call
		/// SetNewArea.
		/// </summary>
		public MeasureWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.checkBoxShow.Checked = false;
			this.radioButtonIntegral.Enabled = true;
			this.radioButtonSpecific.Enabled = true;
			this.radioButtonSpot.Enabled = true;
			this.buttonDrag.Enabled = false;
			this.numericUpDownMwX.Value = m_MX;
			this.numericUpDownMwY.Value = m_MY;
			this.numericUpDownMwW.Value = m_MW;
			this.numericUpDownMwH.Value = m_MH;
			this.textBoxMin.Text = m_min.ToString();
			this.textBoxMean.Text = m_mean.ToString();
			this.textBoxMax.Text = m_max.ToString();

		}

		[ToolboxItem(true)]
		public DXMComponent Component
		{
			get
			{
				return m_DXMComponent;
			}

			// Subscribes to state changes first. If the component is already initialized, the
			// handles are fetched now; otherwise DxmComponentStateChanged fetches them on
			// initialization.
			set
			{
				m_DXMComponent = value;

				if (m_DXMComponent != null)
				{
					m_DXMComponent.ComponentState += new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
					if (m_DXMComponent.Initialized == true)
					{
						GetControls();
					}
				}
			}
		}

		/// <summary>
		/// Fetches every handle first, then subscribes to each one found and refreshes its control.
		/// The value slots are fetched but not subscribed here; AddMeasureValuesHandler does that.
		/// </summary>
		private void GetControls()
		{
			DXMBaseControl basecontrol = m_DXMComponent.BaseCameraControl;

			if (basecontrol != null)
			{
				m_ShowMeasureFrameCtrl = basecontrol.ShowMeasureFrame;
				m_MeasureFrameColorCtrl = basecontrol.MeasureFrameColor;
				m_MeasureWindowCtrl[0] = basecontrol.MeasureWindow(0);
				m_MeasureWindowCtrl[1] = basecontrol.MeasureWindow(1);
				m_MeasureValuesCtrl[0] = basecontrol.MeasureValues(0);
				m_MeasureValuesCtrl[1] = basecontrol.MeasureValues(1);
				m_MeasureValuesCtrl[2] = basecontrol.MeasureValues(2);
				m_AoiCtrl = basecontrol.ReadoutArea;


				if (m_ShowMeasureFrameCtrl != null) 
				{ 
					m_ShowMeasureFrameCtrl.PropertyChanged += new KVL_PropertyEventHandler(ShowMeasureFrameChangedEvent);
					UpdateShowMeasureFrame();
				}
				else 
				{ 
					this.checkBoxShow.Enabled = false;
				}

				if (m_MeasureFrameColorCtrl != null)
				{
					m_MeasureFrameColorCtrl.PropertyChanged += new KVL_PropertyEventHandler(MeasureFrameColorChangedEvent);
					UpdateMeasureFrameColor();
				}

				if (m_MeasureWindowCtrl[0] != null)
				{
					m_MeasureWindowCtrl[0].PropertyChanged += new KVL_PropertyEventHandler(MeasureWindowChangedEvent);
					UpdateMeasureWindow();
				}

				if (m_MeasureWindowCtrl[1] != null)
				{
					m_MeasureWindowCtrl[1].PropertyChanged += new KVL_PropertyEventHandler(MeasureWindowChangedEvent);
					// The boxes show slot 0, so they are left alone without it.
					if (m_MeasureWindowCtrl[0] != null)
						UpdateMeasureWindow();
				}

				// Without both slots the boxes and buttons stay disabled, since any area write
				// would reach only one slot.
				if ((m_MeasureWindowCtrl[0] == null) || (m_MeasureWindowCtrl[1] == null)) 
				{
					this.numericUpDownMwX.Enabled = false;
					this.numericUpDownMwY.Enabled = false;
					this.numericUpDownMwW.Enabled = false;
					this.numericUpDownMwH.Enabled = false;
					this.buttonCenter.Enabled = false;
					this.buttonDrag.Enabled = false;
				}

				// m_CurrentAoi must be stored before UpdateRadioButtons, which reads it. The mode
				// chosen there also sets the enabled state that UpdateMeasureWindow skipped while
				// m_SpecificEnabled was still false.
				if (m_AoiCtrl != null)
				{
					m_AoiCtrl.PropertyChanged += new KVL_PropertyEventHandler(CurrentAoiChangedEvent);
					m_CurrentAoi = m_AoiCtrl.Current;
					if (m_MeasureWindowCtrl[0] != null)
						UpdateRadioButtons();
				}

			}

		}

		private void UpdateRadioButtons()
		{
			// This reads m_MeasureWindowCtrl[0] without a null check. GetControls calls it only
			// after the readout area and window slot 0 were found.
			KArea aoi = m_CurrentAoi;
			// Tolerance is one fiftieth of the horizontal extent and is used for both axes. For an
			// area of 0..639 it is 12, and the Spot target is 159..479, so a window from 160 to
			// 479 is taken as Spot.
			int maxDifference = (aoi.end.x - aoi.start.x)/50;

			int diffStartX_sm = System.Math.Abs(m_MeasureWindowCtrl[0].Current.start.x - (aoi.end.x - aoi.start.x)/4);
			int diffStartY_sm = System.Math.Abs(m_MeasureWindowCtrl[0].Current.start.y - (aoi.end.y - aoi.start.y)/4);
			int diffEndX_sm = System.Math.Abs(m_MeasureWindowCtrl[0].Current.end.x - (aoi.end.x - aoi.start.x)*3/4);
			int diffEndY_sm = System.Math.Abs(m_MeasureWindowCtrl[0].Current.end.y - (aoi.end.y - aoi.start.y)*3/4);

			// Integral runs from zero to the extent, as MeasureWindowModeChanged writes it.
			int diffStartX_im = System.Math.Abs(m_MeasureWindowCtrl[0].Current.start.x);
			int diffStartY_im = System.Math.Abs(m_MeasureWindowCtrl[0].Current.start.y);
			int diffEndX_im = System.Math.Abs(m_MeasureWindowCtrl[0].Current.end.x - (aoi.end.x - aoi.start.x));
			int diffEndY_im = System.Math.Abs(m_MeasureWindowCtrl[0].Current.end.y - (aoi.end.y - aoi.start.y));

			if( (diffStartX_sm <= maxDifference) && (diffStartY_sm <= maxDifference) &&
				(diffEndX_sm <= maxDifference) && (diffEndY_sm <= maxDifference) )
			{
				// Setting Checked raises CheckedChanged when the state changes, so
				// MeasureWindowModeChanged snaps a near match to the exact preset coordinates.
				this.radioButtonSpot.Checked = true;
				this.m_SpecificEnabled = false;
			}
			else if ( (diffStartX_im <= maxDifference) && (diffStartY_im <= maxDifference) &&
				(diffEndX_im <= maxDifference) && (diffEndY_im <= maxDifference) )
			{
				this.radioButtonIntegral.Checked = true;
				this.m_SpecificEnabled = false;
			}
			else
			{
				this.radioButtonSpecific.Checked = true;
				this.m_SpecificEnabled = true;
			}

			EnableSpecificControls(this.m_SpecificEnabled);

		}

		/// <summary>
		/// Handles are fetched only when none are held, so repeated initialized events do not
		/// subscribe twice.
		/// </summary>
		private void DxmComponentStateChanged(object sender, de.belderio.VideoLibrary.Controls.ComponentStateEventArgs e)
		{
			if (e.initialized)
			{
				if (m_ShowMeasureFrameCtrl == null && m_MeasureFrameColorCtrl == null && m_MeasureWindowCtrl[0] == null && m_MeasureWindowCtrl[1] == null && 
					m_MeasureValuesCtrl[0] == null && m_MeasureValuesCtrl[1] == null && m_MeasureValuesCtrl[2] == null && m_AoiCtrl == null && m_DXMComponent != null)
				{
					GetControls();
				}
			}
			else
			{
				// Removing a new delegate works because delegate removal matches by target and
				// method. The value subscriptions are removed as well, so AddMeasureValuesHandler
				// must be called again after the next initialization.
				if (m_ShowMeasureFrameCtrl != null)
					m_ShowMeasureFrameCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ShowMeasureFrameChangedEvent);
				if (m_MeasureFrameColorCtrl != null)
					m_MeasureFrameColorCtrl.PropertyChanged -= new KVL_PropertyEventHandler(MeasureFrameColorChangedEvent);
				if (m_MeasureWindowCtrl[0] != null)
					m_MeasureWindowCtrl[0].PropertyChanged -= new KVL_PropertyEventHandler(MeasureWindowChangedEvent);
				if (m_MeasureWindowCtrl[1] != null)
					m_MeasureWindowCtrl[1].PropertyChanged -= new KVL_PropertyEventHandler(MeasureWindowChangedEvent);
				if (m_MeasureValuesCtrl[0] != null)
					m_MeasureValuesCtrl[0].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				if (m_MeasureValuesCtrl[1] != null)
					m_MeasureValuesCtrl[1].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				if (m_MeasureValuesCtrl[2] != null)
					m_MeasureValuesCtrl[2].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);

				if (m_AoiCtrl != null)
					m_AoiCtrl.PropertyChanged -= new KVL_PropertyEventHandler(CurrentAoiChangedEvent);

				m_ShowMeasureFrameCtrl = null;
				m_MeasureFrameColorCtrl = null;
				m_MeasureWindowCtrl[0] = null;
				m_MeasureWindowCtrl[1] = null;
				m_MeasureValuesCtrl[0] = null;
				m_MeasureValuesCtrl[1] = null;
				m_MeasureValuesCtrl[2] = null;
				m_AoiCtrl = null;
			}
		}

		/// <summary>
		/// Setting Checked in UpdateShowMeasureFrame raises this only when the value changes; in
		/// that case the same value is written back to the property.
		/// </summary>
		private void ShowWindowChanged(object sender, System.EventArgs e)
		{
			CheckBox cb = sender as CheckBox;
			if (m_ShowMeasureFrameCtrl != null)
				m_ShowMeasureFrameCtrl.Current = cb.Checked;
		}

		/// <summary>
		/// CheckedChanged fires for the button being cleared as well as the one being set. Only the
		/// set button writes an area, but every call refreshes the box enabled state.
		/// </summary>
		private void MeasureWindowModeChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = sender as RadioButton;

			if (rb.Checked)
			{
				if (rb == this.radioButtonSpot)
				{
					KArea mw = new KArea(); 
					// Spot spans a quarter to three quarters of the extent. For an area of 0..639
					// by 0..479 this gives 159..479 by 119..359.
					mw.start.x = (m_CurrentAoi.end.x - m_CurrentAoi.start.x )/4;
					if (mw.start.x < 0)
						mw.start.x = 0;
					mw.start.y = (m_CurrentAoi.end.y - m_CurrentAoi.start.y )/4;
					if (mw.start.y < 0)
						mw.start.y = 0;
					mw.end.x = (m_CurrentAoi.end.x - m_CurrentAoi.start.x )*3/4;
					mw.end.y = (m_CurrentAoi.end.y - m_CurrentAoi.start.y )*3/4;
					if (m_MeasureWindowCtrl[0] != null)
						m_MeasureWindowCtrl[0].Current = mw;
					if (m_MeasureWindowCtrl[1] != null)
						m_MeasureWindowCtrl[1].Current = mw;
					this.m_SpecificEnabled = false;
				}
				else if (rb == this.radioButtonIntegral)
				{
					KArea mw = new KArea();
					mw.start.x = 0;
					if (mw.start.x < 0)
						mw.start.x = 0;
					mw.start.y = 0;
					if (mw.start.y < 0)
						mw.start.y = 0;
					// Integral spans from 0 to the full extent on each axis.
					mw.end.x = m_CurrentAoi.end.x - m_CurrentAoi.start.x;
					mw.end.y = m_CurrentAoi.end.y - m_CurrentAoi.start.y;
					if (m_MeasureWindowCtrl[0] != null)
						m_MeasureWindowCtrl[0].Current = mw;
					if (m_MeasureWindowCtrl[1] != null)
						m_MeasureWindowCtrl[1].Current = mw;
					this.m_SpecificEnabled = false;
				}
				else if (rb == this.radioButtonSpecific)
				{
					// Specific keeps the current window and only unlocks the boxes for editing.
					m_SpecificEnabled = true;
				}
			}

			EnableSpecificControls(this.m_SpecificEnabled);
		}

		private void EnableSpecificControls(bool bEnable)
		{
			this.numericUpDownMwX.Enabled = bEnable;
			this.numericUpDownMwY.Enabled = bEnable;
			this.numericUpDownMwW.Enabled = bEnable;
			this.numericUpDownMwH.Enabled = bEnable;
			this.buttonCenter.Enabled = bEnable;
		}

		/// <summary>
		/// Turns start and inclusive size back into an area, the inverse of UpdateMeasureWindow. X
		/// 100 with W 50 gives an end.x of 149.
		/// </summary>
		private void SetNewArea()
		{
			KArea mw = new KArea(); 
			mw.start.x = System.Convert.ToInt32(this.numericUpDownMwX.Value);
			mw.start.y = System.Convert.ToInt32(this.numericUpDownMwY.Value);
			mw.end.x = System.Convert.ToInt32(this.numericUpDownMwX.Value + this.numericUpDownMwW.Value - 1);
			mw.end.y = System.Convert.ToInt32(this.numericUpDownMwY.Value + this.numericUpDownMwH.Value - 1);

			if (m_MeasureWindowCtrl[0] != null)
				m_MeasureWindowCtrl[0].Current = mw;
			if (m_MeasureWindowCtrl[1] != null)
				m_MeasureWindowCtrl[1].Current = mw;
		}

		/// <summary>
		/// Each box handler writes only in Specific mode, so programmatic value changes elsewhere
		/// send nothing.
		/// </summary>
		private void MWPositionXChanged(object sender, System.EventArgs e)
		{
			if (m_SpecificEnabled == true)
			{
				SetNewArea();
			}
		}

		private void MWPositionYChanged(object sender, System.EventArgs e)
		{
			if (m_SpecificEnabled == true)
			{
				SetNewArea();
			}
		}

		private void MWPositionWidthChanged(object sender, System.EventArgs e)
		{
			if (m_SpecificEnabled == true)
			{
				SetNewArea();
			}
		}

		private void MWPositionHeightChanged(object sender, System.EventArgs e)
		{
			if (m_SpecificEnabled == true)
			{
				SetNewArea();
			}
		}

		/// <summary>
		/// Centers a window of the boxes' current size and ignores their X and Y. For an area 640
		/// wide and W 101, start.x is (640-101)/2 = 269.5, which decimal rounding turns into 270,
		/// giving an end.x of 370. A window larger than the area is pinned to 0.
		/// </summary>
		private void CenterClick(object sender, System.EventArgs e)
		{
			KArea mw = new KArea();
			mw.start.x = System.Convert.ToInt32((System.Convert.ToDecimal(m_CurrentAoi.end.x - m_CurrentAoi.start.x + 1) - this.numericUpDownMwW.Value)/2);
			if (mw.start.x < 0)
				mw.start.x = 0;
			mw.start.y = System.Convert.ToInt32((System.Convert.ToDecimal(m_CurrentAoi.end.y - m_CurrentAoi.start.y + 1) - this.numericUpDownMwH.Value)/2);
			if (mw.start.y < 0)
				mw.start.y = 0;
			mw.end.x = mw.start.x + System.Convert.ToInt32(this.numericUpDownMwW.Value) - 1;
			mw.end.y = mw.start.y + System.Convert.ToInt32(this.numericUpDownMwH.Value) - 1;
			if (m_MeasureWindowCtrl[0] != null)
				m_MeasureWindowCtrl[0].Current = mw;
			if (m_MeasureWindowCtrl[1] != null)
				m_MeasureWindowCtrl[1].Current = mw;
		}

		private void DragWithMouseClick(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Subscribes each value slot and refreshes after each one. Every call adds another
		/// subscription, and RemoveMeasureValuesHandler removes one per slot.
		/// </summary>
		public void AddMeasureValuesHandler()
		{
			if (m_MeasureValuesCtrl[0] != null)
			{
				m_MeasureValuesCtrl[0].PropertyChanged += new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				UpdateMeasureValues();
			}
			if (m_MeasureValuesCtrl[1] != null)
			{
				m_MeasureValuesCtrl[1].PropertyChanged += new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				UpdateMeasureValues();
			}
			if (m_MeasureValuesCtrl[2] != null)
			{
				m_MeasureValuesCtrl[2].PropertyChanged += new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				UpdateMeasureValues();
			}
		}

		public void RemoveMeasureValuesHandler()
		{
			if (m_MeasureValuesCtrl[0] != null)
			{
				m_MeasureValuesCtrl[0].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
			}
			if (m_MeasureValuesCtrl[1] != null)
			{
				m_MeasureValuesCtrl[1].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
			}
			if (m_MeasureValuesCtrl[2] != null)
			{
				m_MeasureValuesCtrl[2].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the camera subscriptions are removed
			// through DxmComponentStateChanged or RemoveMeasureValuesHandler.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.groupBoxShow = new System.Windows.Forms.GroupBox();
			this.checkBoxShow = new System.Windows.Forms.CheckBox();
			this.groupBoxValues = new System.Windows.Forms.GroupBox();
			this.textBoxMax = new System.Windows.Forms.TextBox();
			this.textBoxMean = new System.Windows.Forms.TextBox();
			this.textBoxMin = new System.Windows.Forms.TextBox();
			this.label_max = new System.Windows.Forms.Label();
			this.label_mean = new System.Windows.Forms.Label();
			this.label_min = new System.Windows.Forms.Label();
			this.groupBox_PosSize = new System.Windows.Forms.GroupBox();
			this.buttonDrag = new System.Windows.Forms.Button();
			this.buttonCenter = new System.Windows.Forms.Button();
			this.labelAoiH = new System.Windows.Forms.Label();
			this.numericUpDownMwH = new System.Windows.Forms.NumericUpDown();
			this.labelAoiW = new System.Windows.Forms.Label();
			this.numericUpDownMwW = new System.Windows.Forms.NumericUpDown();
			this.labelAoiY = new System.Windows.Forms.Label();
			this.numericUpDownMwY = new System.Windows.Forms.NumericUpDown();
			this.labelAoiX = new System.Windows.Forms.Label();
			this.numericUpDownMwX = new System.Windows.Forms.NumericUpDown();
			this.groupBox_Mode = new System.Windows.Forms.GroupBox();
			this.radioButtonSpecific = new System.Windows.Forms.RadioButton();
			this.radioButtonIntegral = new System.Windows.Forms.RadioButton();
			this.radioButtonSpot = new System.Windows.Forms.RadioButton();
			this.groupBox.SuspendLayout();
			this.groupBoxShow.SuspendLayout();
			this.groupBoxValues.SuspendLayout();
			this.groupBox_PosSize.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMwH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMwW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMwY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMwX)).BeginInit();
			this.groupBox_Mode.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.groupBoxShow);
			this.groupBox.Controls.Add(this.groupBoxValues);
			this.groupBox.Controls.Add(this.groupBox_PosSize);
			this.groupBox.Controls.Add(this.groupBox_Mode);
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(270, 252);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Measuring Window";
			// 
			// groupBoxShow
			// 
			this.groupBoxShow.Controls.Add(this.checkBoxShow);
			this.groupBoxShow.Location = new System.Drawing.Point(7, 20);
			this.groupBoxShow.Name = "groupBoxShow";
			this.groupBoxShow.Size = new System.Drawing.Size(257, 44);
			this.groupBoxShow.TabIndex = 8;
			this.groupBoxShow.TabStop = false;
			this.groupBoxShow.Text = "Visibility";
			// 
			// checkBoxShow
			// 
			this.checkBoxShow.AutoSize = true;
			this.checkBoxShow.Location = new System.Drawing.Point(102, 20);
			this.checkBoxShow.Name = "checkBoxShow";
			this.checkBoxShow.Size = new System.Drawing.Size(53, 17);
			this.checkBoxShow.TabIndex = 0;
			this.checkBoxShow.Text = "Show";
			this.checkBoxShow.UseVisualStyleBackColor = true;
			this.checkBoxShow.CheckedChanged += new System.EventHandler(this.ShowWindowChanged);
			// 
			// groupBoxValues
			// 
			this.groupBoxValues.Controls.Add(this.textBoxMax);
			this.groupBoxValues.Controls.Add(this.textBoxMean);
			this.groupBoxValues.Controls.Add(this.textBoxMin);
			this.groupBoxValues.Controls.Add(this.label_max);
			this.groupBoxValues.Controls.Add(this.label_mean);
			this.groupBoxValues.Controls.Add(this.label_min);
			this.groupBoxValues.Location = new System.Drawing.Point(6, 197);
			this.groupBoxValues.Name = "groupBoxValues";
			this.groupBoxValues.Size = new System.Drawing.Size(257, 47);
			this.groupBoxValues.TabIndex = 7;
			this.groupBoxValues.TabStop = false;
			this.groupBoxValues.Text = "Values";
			// 
			// textBoxMax
			// 
			this.textBoxMax.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxMax.Location = new System.Drawing.Point(213, 19);
			this.textBoxMax.Name = "textBoxMax";
			this.textBoxMax.Size = new System.Drawing.Size(38, 20);
			this.textBoxMax.TabIndex = 13;
			this.textBoxMax.Text = "1000";
			// 
			// textBoxMean
			// 
			this.textBoxMean.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxMean.Location = new System.Drawing.Point(131, 19);
			this.textBoxMean.Name = "textBoxMean";
			this.textBoxMean.Size = new System.Drawing.Size(38, 20);
			this.textBoxMean.TabIndex = 12;
			this.textBoxMean.Text = "1000";
			// 
			// textBoxMin
			// 
			this.textBoxMin.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxMin.Location = new System.Drawing.Point(39, 19);
			this.textBoxMin.Name = "textBoxMin";
			this.textBoxMin.Size = new System.Drawing.Size(38, 20);
			this.textBoxMin.TabIndex = 11;
			this.textBoxMin.Text = "1000";
			// 
			// label_max
			// 
			this.label_max.AutoSize = true;
			this.label_max.Location = new System.Drawing.Point(177, 22);
			this.label_max.Name = "label_max";
			this.label_max.Size = new System.Drawing.Size(30, 13);
			this.label_max.TabIndex = 4;
			this.label_max.Text = "Max:";
			// 
			// label_mean
			// 
			this.label_mean.AutoSize = true;
			this.label_mean.Location = new System.Drawing.Point(88, 22);
			this.label_mean.Name = "label_mean";
			this.label_mean.Size = new System.Drawing.Size(37, 13);
			this.label_mean.TabIndex = 2;
			this.label_mean.Text = "Mean:";
			// 
			// label_min
			// 
			this.label_min.AutoSize = true;
			this.label_min.Location = new System.Drawing.Point(6, 22);
			this.label_min.Name = "label_min";
			this.label_min.Size = new System.Drawing.Size(27, 13);
			this.label_min.TabIndex = 0;
			this.label_min.Text = "Min:";
			// 
			// groupBox_PosSize
			// 
			this.groupBox_PosSize.Controls.Add(this.buttonDrag);
			this.groupBox_PosSize.Controls.Add(this.buttonCenter);
			this.groupBox_PosSize.Controls.Add(this.labelAoiH);
			this.groupBox_PosSize.Controls.Add(this.numericUpDownMwH);
			this.groupBox_PosSize.Controls.Add(this.labelAoiW);
			this.groupBox_PosSize.Controls.Add(this.numericUpDownMwW);
			this.groupBox_PosSize.Controls.Add(this.labelAoiY);
			this.groupBox_PosSize.Controls.Add(this.numericUpDownMwY);
			this.groupBox_PosSize.Controls.Add(this.labelAoiX);
			this.groupBox_PosSize.Controls.Add(this.numericUpDownMwX);
			this.groupBox_PosSize.Location = new System.Drawing.Point(6, 119);
			this.groupBox_PosSize.Name = "groupBox_PosSize";
			this.groupBox_PosSize.Size = new System.Drawing.Size(258, 72);
			this.groupBox_PosSize.TabIndex = 6;
			this.groupBox_PosSize.TabStop = false;
			this.groupBox_PosSize.Text = "Position and Size";
			// 
			// buttonDrag
			// 
			this.buttonDrag.Location = new System.Drawing.Point(157, 42);
			this.buttonDrag.Name = "buttonDrag";
			this.buttonDrag.Size = new System.Drawing.Size(95, 23);
			this.buttonDrag.TabIndex = 9;
			this.buttonDrag.Text = "Drag with Mouse";
			this.buttonDrag.UseVisualStyleBackColor = true;
			this.buttonDrag.Click += new System.EventHandler(this.DragWithMouseClick);
			// 
			// buttonCenter
			// 
			this.buttonCenter.Location = new System.Drawing.Point(157, 15);
			this.buttonCenter.Name = "buttonCenter";
			this.buttonCenter.Size = new System.Drawing.Size(95, 23);
			this.buttonCenter.TabIndex = 8;
			this.buttonCenter.Text = "Center";
			this.buttonCenter.UseVisualStyleBackColor = true;
			this.buttonCenter.Click += new System.EventHandler(this.CenterClick);
			// 
			// labelAoiH
			// 
			this.labelAoiH.AutoSize = true;
			this.labelAoiH.Location = new System.Drawing.Point(81, 46);
			this.labelAoiH.Name = "labelAoiH";
			this.labelAoiH.Size = new System.Drawing.Size(15, 13);
			this.labelAoiH.TabIndex = 7;
			this.labelAoiH.Text = "H";
			// 
			// numericUpDownMwH
			// 
			this.numericUpDownMwH.Location = new System.Drawing.Point(101, 44);
			this.numericUpDownMwH.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numericUpDownMwH.Name = "numericUpDownMwH";
			this.numericUpDownMwH.Size = new System.Drawing.Size(46, 20);
			this.numericUpDownMwH.TabIndex = 6;
			this.numericUpDownMwH.ValueChanged += new System.EventHandler(this.MWPositionHeightChanged);
			// 
			// labelAoiW
			// 
			this.labelAoiW.AutoSize = true;
			this.labelAoiW.Location = new System.Drawing.Point(7, 46);
			this.labelAoiW.Name = "labelAoiW";
			this.labelAoiW.Size = new System.Drawing.Size(18, 13);
			this.labelAoiW.TabIndex = 5;
			this.labelAoiW.Text = "W";
			// 
			// numericUpDownMwW
			// 
			this.numericUpDownMwW.Location = new System.Drawing.Point(27, 44);
			this.numericUpDownMwW.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numericUpDownMwW.Name = "numericUpDownMwW";
			this.numericUpDownMwW.Size = new System.Drawing.Size(46, 20);
			this.numericUpDownMwW.TabIndex = 4;
			this.numericUpDownMwW.ValueChanged += new System.EventHandler(this.MWPositionWidthChanged);
			// 
			// labelAoiY
			// 
			this.labelAoiY.AutoSize = true;
			this.labelAoiY.Location = new System.Drawing.Point(81, 20);
			this.labelAoiY.Name = "labelAoiY";
			this.labelAoiY.Size = new System.Drawing.Size(14, 13);
			this.labelAoiY.TabIndex = 3;
			this.labelAoiY.Text = "Y";
			// 
			// numericUpDownMwY
			// 
			this.numericUpDownMwY.Location = new System.Drawing.Point(101, 18);
			this.numericUpDownMwY.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numericUpDownMwY.Name = "numericUpDownMwY";
			this.numericUpDownMwY.Size = new System.Drawing.Size(46, 20);
			this.numericUpDownMwY.TabIndex = 2;
			this.numericUpDownMwY.ValueChanged += new System.EventHandler(this.MWPositionYChanged);
			// 
			// labelAoiX
			// 
			this.labelAoiX.AutoSize = true;
			this.labelAoiX.Location = new System.Drawing.Point(7, 20);
			this.labelAoiX.Name = "labelAoiX";
			this.labelAoiX.Size = new System.Drawing.Size(14, 13);
			this.labelAoiX.TabIndex = 1;
			this.labelAoiX.Text = "X";
			// 
			// numericUpDownMwX
			// 
			this.numericUpDownMwX.Location = new System.Drawing.Point(27, 18);
			this.numericUpDownMwX.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numericUpDownMwX.Name = "numericUpDownMwX";
			this.numericUpDownMwX.Size = new System.Drawing.Size(46, 20);
			this.numericUpDownMwX.TabIndex = 0;
			this.numericUpDownMwX.ValueChanged += new System.EventHandler(this.MWPositionXChanged);
			// 
			// groupBox_Mode
			// 
			this.groupBox_Mode.Controls.Add(this.radioButtonSpecific);
			this.groupBox_Mode.Controls.Add(this.radioButtonIntegral);
			this.groupBox_Mode.Controls.Add(this.radioButtonSpot);
			this.groupBox_Mode.Location = new System.Drawing.Point(7, 70);
			this.groupBox_Mode.Name = "groupBox_Mode";
			this.groupBox_Mode.Size = new System.Drawing.Size(258, 43);
			this.groupBox_Mode.TabIndex = 5;
			this.groupBox_Mode.TabStop = false;
			this.groupBox_Mode.Text = "Mode";
			// 
			// radioButtonSpecific
			// 
			this.radioButtonSpecific.AutoSize = true;
			this.radioButtonSpecific.Location = new System.Drawing.Point(183, 19);
			this.radioButtonSpecific.Name = "radioButtonSpecific";
			this.radioButtonSpecific.Size = new System.Drawing.Size(63, 17);
			this.radioButtonSpecific.TabIndex = 2;
			this.radioButtonSpecific.TabStop = true;
			this.radioButtonSpecific.Text = "Specific";
			this.radioButtonSpecific.UseVisualStyleBackColor = true;
			this.radioButtonSpecific.CheckedChanged += new System.EventHandler(this.MeasureWindowModeChanged);
			// 
			// radioButtonIntegral
			// 
			this.radioButtonIntegral.AutoSize = true;
			this.radioButtonIntegral.Location = new System.Drawing.Point(90, 19);
			this.radioButtonIntegral.Name = "radioButtonIntegral";
			this.radioButtonIntegral.Size = new System.Drawing.Size(60, 17);
			this.radioButtonIntegral.TabIndex = 1;
			this.radioButtonIntegral.TabStop = true;
			this.radioButtonIntegral.Text = "Integral";
			this.radioButtonIntegral.UseVisualStyleBackColor = true;
			this.radioButtonIntegral.CheckedChanged += new System.EventHandler(this.MeasureWindowModeChanged);
			// 
			// radioButtonSpot
			// 
			this.radioButtonSpot.AutoSize = true;
			this.radioButtonSpot.Location = new System.Drawing.Point(10, 20);
			this.radioButtonSpot.Name = "radioButtonSpot";
			this.radioButtonSpot.Size = new System.Drawing.Size(47, 17);
			this.radioButtonSpot.TabIndex = 0;
			this.radioButtonSpot.TabStop = true;
			this.radioButtonSpot.Text = "Spot";
			this.radioButtonSpot.UseVisualStyleBackColor = true;
			this.radioButtonSpot.CheckedChanged += new System.EventHandler(this.MeasureWindowModeChanged);
			// 
			// MeasureWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox);
			this.Name = "MeasureWindow";
			this.Size = new System.Drawing.Size(270, 252);
			this.groupBox.ResumeLayout(false);
			this.groupBoxShow.ResumeLayout(false);
			this.groupBoxShow.PerformLayout();
			this.groupBoxValues.ResumeLayout(false);
			this.groupBoxValues.PerformLayout();
			this.groupBox_PosSize.ResumeLayout(false);
			this.groupBox_PosSize.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMwH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMwW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMwY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMwX)).EndInit();
			this.groupBox_Mode.ResumeLayout(false);
			this.groupBox_Mode.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.GroupBox groupBox_Mode;
		private System.Windows.Forms.RadioButton radioButtonSpecific;
		private System.Windows.Forms.RadioButton radioButtonIntegral;
		private System.Windows.Forms.RadioButton radioButtonSpot;
		private System.Windows.Forms.GroupBox groupBox_PosSize;
		private System.Windows.Forms.Button buttonDrag;
		private System.Windows.Forms.Button buttonCenter;
		private System.Windows.Forms.Label labelAoiH;
		private System.Windows.Forms.NumericUpDown numericUpDownMwH;
		private System.Windows.Forms.Label labelAoiW;
		private System.Windows.Forms.NumericUpDown numericUpDownMwW;
		private System.Windows.Forms.Label labelAoiY;
		private System.Windows.Forms.NumericUpDown numericUpDownMwY;
		private System.Windows.Forms.Label labelAoiX;
		private System.Windows.Forms.NumericUpDown numericUpDownMwX;
		private System.Windows.Forms.GroupBox groupBoxValues;
		private System.Windows.Forms.Label label_max;
		private System.Windows.Forms.Label label_mean;
		private System.Windows.Forms.Label label_min;
		private System.Windows.Forms.TextBox textBoxMax;
		private System.Windows.Forms.TextBox textBoxMean;
		private System.Windows.Forms.TextBox textBoxMin;
		private System.Windows.Forms.GroupBox groupBoxShow;
		private System.Windows.Forms.CheckBox checkBoxShow;
	}
}
