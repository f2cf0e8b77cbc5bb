/*
 * Shows diagnostic readings from a DXM camera component in a two-column list and lets the user
 * pick a test pattern. Setting Component subscribes to the component's state event. Once the
 * component is initialized, GetControls fills the list with localized labels, takes property
 * objects from the base camera control, caches their current values and starts a one-second timer.
 * Property-changed handlers only copy new values into cached fields, and each timer tick writes
 * all cached fields into the list and the combo box. When the component reports it is no longer
 * initialized, the timer stops, handlers are detached and every property reference is set to null,
 * so a later initialization can fetch them again.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Diagnostics
{
	/// <summary>
	/// Each list row is found by its label text, and the second column holds the value.
	/// </summary>
	public class Diagnostics : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.GroupBox groupBoxTestPattern;
		private System.Windows.Forms.ComboBox comboBoxTestPattern;
		private System.Windows.Forms.Timer timer;

		/// <summary>
		/// Component whose ComponentState event drives fetching and releasing of the property
		/// objects below.
		/// </summary>
		private DXMComponent dxmComponent;

		/// <summary>
		/// Property objects taken from the base camera control in GetControls. All are null before
		/// the first initialization and after a close, and DxmComponentStateChanged relies on that
		/// to decide whether to fetch them again.
		/// </summary>
		private KVL_String deviceNameCtrl;
		private KVL_String serialNumberCtrl;
		private KVL_Version revisionCtrl;
		private KVL_SByte ccdTempCtrl;
		private KVL_SByte pcbTempCtrl;
		private KVL_Byte bitStatusCtrl;
		private KVL_Enum colorCodingCtrl;
		private KVL_Size imageSizeCtrl;
		private KVL_UInt32 tbfCtrl;
		/// <summary>
		/// Three measure-value properties, taken with indices 0, 1 and 2. UpdateMeasureValues shows
		/// index 1 as min, 0 as mean and 2 as max.
		/// </summary>
		private KVL_UInt32[] measureValuesCtrl = new KVL_UInt32[3];
		private KVL_Enum patternGeneratorCtrl;

		/// <summary>
		/// Cached copies of the property values. Event handlers write them, and the timer tick
		/// reads them to redraw the list, so the display lags a change by up to one tick.
		/// </summary>
		private string deviceName;
		private string serialNumber;
		private KVersion revision;
		private sbyte ccdTemp;
		private sbyte pcbTemp;
		private byte bitStatus;
		private byte colorCoding;
		private KSize imageSize;
		private uint tbf;
		private uint[] measureValues = new uint[3];
		private byte testPattern;

		/// <summary>
		/// Localized row labels. The same strings are used later as search keys to find rows.
		/// </summary>
		private string[] itemList;
		/// <summary>
		/// Holds the string table for labels. It is created in the constructor and used by FillList
		/// and by every Update method.
		/// </summary>
		private ResourceManager resourceManager;

		/// <summary>
		/// Disposes the designer container, which owns the timer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Visual Components
		/// <summary>
		/// Designer-built layout: a headerless, non-scrolling details list inside a group box, next
		/// to the test-pattern combo box. The timer interval is 1000 ms, and the combo box's
		/// SelectedIndexChanged event is wired to TestPatternChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Diagnostics));
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.listView = new System.Windows.Forms.ListView();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.groupBoxTestPattern = new System.Windows.Forms.GroupBox();
			this.comboBoxTestPattern = new System.Windows.Forms.ComboBox();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.groupBox.SuspendLayout();
			this.groupBoxTestPattern.SuspendLayout();
			this.SuspendLayout();
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// listView
			// 
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.listView, "listView");
			this.listView.Name = "listView";
			this.listView.Scrollable = false;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.groupBoxTestPattern);
			this.groupBox.Controls.Add(this.listView);
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// groupBoxTestPattern
			// 
			this.groupBoxTestPattern.Controls.Add(this.comboBoxTestPattern);
			resources.ApplyResources(this.groupBoxTestPattern, "groupBoxTestPattern");
			this.groupBoxTestPattern.Name = "groupBoxTestPattern";
			this.groupBoxTestPattern.TabStop = false;
			// 
			// comboBoxTestPattern
			// 
			this.comboBoxTestPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.comboBoxTestPattern.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxTestPattern, "comboBoxTestPattern");
			this.comboBoxTestPattern.Name = "comboBoxTestPattern";
			this.comboBoxTestPattern.SelectedIndexChanged += new System.EventHandler(this.TestPatternChanged);
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timerTick);
			// 
			// Diagnostics
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox);
			this.Name = "Diagnostics";
			this.groupBox.ResumeLayout(false);
			this.groupBoxTestPattern.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Events
		/// <summary>
		/// Like the other single-value handlers below, this only copies Current into the cached
		/// field. The null check covers an event that arrives after the references were cleared on
		/// close. The list is redrawn on the next timer tick.
		/// </summary>
		public void DeviceNameChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (deviceNameCtrl != null) deviceName = deviceNameCtrl.Current;
		}

		public void SerialNumberChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (serialNumberCtrl != null) serialNumber = serialNumberCtrl.Current;
		}

		public void RevisionChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (revisionCtrl != null) revision = revisionCtrl.Current;
		}

		public void CCDTemperatureChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (ccdTempCtrl != null) ccdTemp = ccdTempCtrl.Current;
		}

		public void PCBTemperatureChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (pcbTempCtrl != null) pcbTemp = pcbTempCtrl.Current;
		}

		public void BITStatusChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (bitStatusCtrl != null) bitStatus = bitStatusCtrl.Current;
		}

		public void ColorCodingChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (colorCodingCtrl != null) colorCoding = colorCodingCtrl.Current;
		}

		public void ImageSizeChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (imageSizeCtrl != null) imageSize = imageSizeCtrl.Current;
		}

		public void FrameRateChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (tbfCtrl != null) tbf = tbfCtrl.Current;
		}

		/// <summary>
		/// Any one of the three measure properties firing refreshes all three cached values. It
		/// does so only while all three references are set.
		/// </summary>
		public void MeasureValuesChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (measureValuesCtrl[0] != null && measureValuesCtrl[1] != null && measureValuesCtrl[2] != null)
			{
				for (int i = 0; i < 3; i ++)
				{
					measureValues[i] = measureValuesCtrl[i].Current;
				}
			}
		}

		public void PatternChangedEvent(object sender, KVL_PropertyEventArgs args)
		{
			if (patternGeneratorCtrl != null) testPattern = patternGeneratorCtrl.Current;
		}
		#endregion

		/// <summary>
		/// The resource manager is created before InitializeComponent. FillList and the Update
		/// methods need it to look up labels.
		/// </summary>
		public Diagnostics()
		{
			resourceManager = new ResourceManager("de.belderio.VideoLibrary.Source.DXM.Controls.StringTable", Assembly.GetExecutingAssembly());
            InitializeComponent();
		}

		/// <summary>
		/// Builds twelve rows, each a label plus an empty value column, so the Update methods
		/// normally take the overwrite path. Any exception while building is swallowed. If a lookup
		/// throws, the old rows stay, because Clear runs only after the label array is built.
		/// </summary>
		public void FillList()
		{
			try
			{
				itemList = new string[]
						   {
							   resourceManager.GetString("cameraName"),
							   resourceManager.GetString("serialNumber"),
							   resourceManager.GetString("revision"),
							   resourceManager.GetString("temperatureOfCCD"),
							   resourceManager.GetString("temperatureOfPCB"),
							   resourceManager.GetString("builtInTest"),
							   resourceManager.GetString("imageFormat"),
							   resourceManager.GetString("imageSize"),
							   resourceManager.GetString("frameRate"),
							   resourceManager.GetString("CCDMin"),
							   resourceManager.GetString("CCDMean"),
							   resourceManager.GetString("CCDMax")
						   };

				listView.Items.Clear();
				for (int i = 0; i < itemList.Length; i++)
				{
					listView.Items.Add(new ListViewItem(itemList[i]));
					listView.Items[i].SubItems.Add("");
					listView.Items[i].ForeColor = System.Drawing.Color.Black;
					// (i / 2) * 2 == i holds for even i. For i = 3 it gives 2, so odd rows get
					// WhiteSmoke and even rows get White.
					if (((i / 2) * 2) == i)
					{
						listView.Items[i].BackColor = System.Drawing.Color.White;
					}
					else
					{
						listView.Items[i].BackColor = System.Drawing.Color.WhiteSmoke;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		#region Properties
		/// <summary>
		/// The setter subscribes to ComponentState. If the component is already initialized, it
		/// fetches the controls and starts the timer at once; otherwise it waits for
		/// DxmComponentStateChanged.
		/// </summary>
		[ToolboxItem(true)]
		public DXMComponent Component
		{
			set
			{
				dxmComponent = value;
				if (dxmComponent != null)
				{
					dxmComponent.ComponentState += new de.belderio.VideoLibrary.Controls.ComponentStateEventHandler(DxmComponentStateChanged);
					if (dxmComponent.Initialized)
					{
						GetControls();
						timer.Start();
					}
				}
			}
			get
			{
				return dxmComponent;
			}
		}
		#endregion

		#region Update Items
		/// <summary>
		/// FindItemWithText returns the first item whose text begins with the label. A row with
		/// just its label gets a value sub-item added; otherwise the existing second sub-item is
		/// overwritten. The other Update methods follow the same pattern.
		/// </summary>
		private void UpdateDeviceName()
		{
			ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("cameraName"));
			if (lvi != null)
			{
				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(deviceName);
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = deviceName;
				}
			}
		}

		private void UpdateSerialNumber()
		{
			ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("serialNumber"));
			if (lvi != null)
			{
				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(serialNumber);
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = serialNumber;
				}
			}
		}

		private void UpdateRevision()
		{
			ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("revision"));
			if (lvi != null)
			{
				// Shows major and minor joined by a dot; for example, major 2 and minor 5 give
				// "2.5".
				string sRevision = revision.major + "." + revision.minor;

				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(sRevision);
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = sRevision;
				}
			}
		}

		private void UpdateCCDTemp()
		{
			ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("temperatureOfCCD"));
			if (lvi != null)
			{
				if (lvi.SubItems.Count == 1)
				{
					// Signed temperature with a degree suffix; for example, -5 shows as "-5°C".
					lvi.SubItems.Add(ccdTemp.ToString() + "°C");
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = ccdTemp.ToString() + "°C";
				}
			}
		}

		private void UpdatePCBTemp()
		{
			ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("temperatureOfPCB"));
			if (lvi != null)
			{
				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(pcbTemp.ToString() + "°C");
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = pcbTemp.ToString() + "°C";
				}
			}
		}

		private void UpdateBitStatus()
		{
			ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("builtInTest"));
			if (lvi != null)
			{
				string bitField = "";

				// Writes the byte most significant bit first as eight characters; for example,
				// 0x05 gives "00000101".
				for (int i = 7; i >= 0; i--)
				{
					bitField += ((bitStatus >> i) & 0x1).ToString();
				}

				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(bitField);
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = bitField;
				}
			}
		}

		private void UpdateColorCoding()
		{
			ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("imageFormat"));
			if (lvi != null)
			{
				string format = "";

				// Case values come from several enum types. They must all be distinct for the
				// switch to compile, and a value matching none of them shows as an empty string.
				switch (Convert.ToInt32(colorCoding))
				{
					// DXM Cameras:
					case (int)DXMEnums.ColorCodecColor21.YUV422:
 						format = DXMEnums.ColorCodecColor21.YUV422.ToString();
						break;
					case (int)DXMEnums.ColorCodecColor21.RGB24:
 						format = DXMEnums.ColorCodecColor21.RGB24.ToString();
						break;
					case (int)DXMEnums.ColorCodecColor21.D12:
 						format = DXMEnums.ColorCodecColor21.D12.ToString();
						break;
					case (int)DXMEnums.ColorCodecMono.Y12:
 						format = DXMEnums.ColorCodecMono.Y12.ToString();
						break;
					case (int)DXMEnums.ColorCodecMonoHDR.Y16:
 						format = DXMEnums.ColorCodecMonoHDR.Y16.ToString();
						break;
					case (int)DXMEnums.ColorCodecMonoFW.Y8:
 						format = DXMEnums.ColorCodecMonoFW.Y8.ToString();
						break;
				}

				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(format);
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = format;
				}
			}
		}

		private void UpdateImageSize()
		{
			ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("imageSize"));
			if (lvi != null)
			{
				if (lvi.SubItems.Count == 1)
				{
					// Width and height separated by a slash; for example, "640 / 480".
					lvi.SubItems.Add(imageSize.w.ToString() + " / " + imageSize.h.ToString());
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = imageSize.w.ToString() + " / " + imageSize.h.ToString();
				}
			}
		}
		
		private void UpdateFrameRate()
		{
			// A zero time between frames leaves the row unchanged. Otherwise the rate is 10000
			// divided by tbf; for example, tbf 400 shows "25.0".
			if (tbf > 0)
			{
				double rate = 10000.0 / Convert.ToDouble(tbf);

				ListViewItem lvi = listView.FindItemWithText(resourceManager.GetString("frameRate"));
				if (lvi != null)
				{
					if (lvi.SubItems.Count == 1)
					{
						lvi.SubItems.Add(rate.ToString("0.0"));
					}
					else if (lvi.SubItems.Count > 1)
					{
						lvi.SubItems[1].Text = rate.ToString("0.0");
					}
				}
			}
		}

		/// <summary>
		/// The row labels map to array indices out of order: min reads index 1, mean reads index 0
		/// and max reads index 2.
		/// </summary>
		private void UpdateMeasureValues()
		{
			ListViewItem lvi;

			lvi = listView.FindItemWithText(resourceManager.GetString("CCDMin"));
			if (lvi != null)
			{
				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(measureValues[1].ToString());
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = measureValues[1].ToString();
				}
			}

			lvi = listView.FindItemWithText(resourceManager.GetString("CCDMean"));
			if (lvi != null)
			{
				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(measureValues[0].ToString());
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = measureValues[0].ToString();
				}
			}

			lvi = listView.FindItemWithText(resourceManager.GetString("CCDMax"));
			if (lvi != null)
			{
				if (lvi.SubItems.Count == 1)
				{
					lvi.SubItems.Add(measureValues[2].ToString());
				}
				else if (lvi.SubItems.Count > 1)
				{
					lvi.SubItems[1].Text = measureValues[2].ToString();
				}
			}
		}

		/// <summary>
		/// Uses the pattern value directly as the combo index, which matches only when the enum's
		/// values run from 0 without gaps, because the items come from Enum.GetNames in value
		/// order. If this changes the index, SelectedIndexChanged fires and TestPatternChanged
		/// writes the value back to the control.
		/// </summary>
		private void UpdatePatternGenerator()
		{
			if (patternGeneratorCtrl == null) return;
			comboBoxTestPattern.SelectedIndex = (int)testPattern;
			comboBoxTestPattern.Enabled = patternGeneratorCtrl.Enabled;
		}

		/// <summary>
		/// FillList runs first so the rows exist before the immediate updates. Temperature,
		/// frame-rate and measure properties are fetched here but only subscribed by
		/// AddMeasureValuesHandler, so their cached fields keep default values until that is
		/// called.
		/// </summary>
		private void GetControls()
		{
			DXMBaseControl control = dxmComponent.BaseCameraControl;
			if (control != null)
			{
				FillList();

				deviceNameCtrl = control.DeviceName;
				serialNumberCtrl = control.SerialNumber;
				revisionCtrl = control.Revision;
				ccdTempCtrl = control.TemperatureStatus(Convert.ToInt32(DXMEnums.TemperatureSources.CCD));
				pcbTempCtrl = control.TemperatureStatus(Convert.ToInt32(DXMEnums.TemperatureSources.PCB));
				bitStatusCtrl = control.BITStatus;
				colorCodingCtrl = control.ColorCoding;
				imageSizeCtrl = control.ImageSize;
				tbfCtrl = control.TimeBetweenFrames;
				measureValuesCtrl[0] = control.MeasureValues(0);
				measureValuesCtrl[1] = control.MeasureValues(1);
				measureValuesCtrl[2] = control.MeasureValues(2);
				patternGeneratorCtrl = control.PatternGenerator;

				if (deviceNameCtrl != null)
				{
					deviceNameCtrl.PropertyChanged += new KVL_PropertyEventHandler(DeviceNameChangedEvent);
					deviceName = deviceNameCtrl.Current;
					UpdateDeviceName();
				}

				if (serialNumberCtrl != null)
				{
					serialNumberCtrl.PropertyChanged += new KVL_PropertyEventHandler(SerialNumberChangedEvent);
					serialNumber = serialNumberCtrl.Current;	
					UpdateSerialNumber();
				}

				if (revisionCtrl != null)
				{
					revisionCtrl.PropertyChanged += new KVL_PropertyEventHandler(RevisionChangedEvent);
					revision = revisionCtrl.Current;					
					UpdateRevision();
				}

				if (bitStatusCtrl != null)
				{
					bitStatusCtrl.PropertyChanged += new KVL_PropertyEventHandler(BITStatusChangedEvent);
					bitStatus = bitStatusCtrl.Current;
					UpdateBitStatus();
				}

				if (colorCodingCtrl != null)
				{
					colorCodingCtrl.PropertyChanged += new KVL_PropertyEventHandler(ColorCodingChangedEvent);
					colorCoding = colorCodingCtrl.Current;
					UpdateColorCoding();
				}

				if (imageSizeCtrl != null)
				{
					imageSizeCtrl.PropertyChanged += new KVL_PropertyEventHandler(ImageSizeChangedEvent);
					imageSize = imageSizeCtrl.Current;
					UpdateImageSize();
				}

				if (patternGeneratorCtrl != null)
				{
					patternGeneratorCtrl.PropertyChanged += new KVL_PropertyEventHandler(PatternChangedEvent);
					// Fills the combo box with the pattern enum's names before the current value
					// is selected. The selected index must lie within these items.
					comboBoxTestPattern.Items.Clear();
					foreach(string s in Enum.GetNames(patternGeneratorCtrl.Range))
					{
						comboBoxTestPattern.Items.Add(s);
					}
					testPattern = patternGeneratorCtrl.Current;
					comboBoxTestPattern.SelectedIndex = testPattern;
					comboBoxTestPattern.Enabled = patternGeneratorCtrl.Enabled;
				}
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// On initialization, controls are fetched only when every reference is null, so a repeated
		/// initialized event does not fetch or subscribe twice.
		/// </summary>
		private void DxmComponentStateChanged(object sender, de.belderio.VideoLibrary.Controls.ComponentStateEventArgs e)
		{
			if (e.initialized)
			{
				// (re)init
				if (deviceNameCtrl == null && serialNumberCtrl == null && revisionCtrl == null &&
					ccdTempCtrl == null && pcbTempCtrl == null && bitStatusCtrl == null && colorCodingCtrl == null &&
					imageSizeCtrl == null && tbfCtrl == null && measureValuesCtrl[0] == null && measureValuesCtrl[1] == null &&
					measureValuesCtrl[2] == null && patternGeneratorCtrl == null && dxmComponent != null)
				{
					GetControls();
					timer.Start();
				}
			}
			else
			{
				// close
				timer.Stop();

				// Removing a freshly created delegate works because delegates compare equal when
				// their target and method match.
				if (deviceNameCtrl != null)
				    deviceNameCtrl.PropertyChanged -= new KVL_PropertyEventHandler(DeviceNameChangedEvent);
				if (serialNumberCtrl != null)
					serialNumberCtrl.PropertyChanged -= new KVL_PropertyEventHandler(SerialNumberChangedEvent);
				if (revisionCtrl != null)
					revisionCtrl.PropertyChanged -= new KVL_PropertyEventHandler(RevisionChangedEvent);
				if (ccdTempCtrl != null)
					ccdTempCtrl.PropertyChanged -= new KVL_PropertyEventHandler(CCDTemperatureChangedEvent);
				if (pcbTempCtrl != null)
					pcbTempCtrl.PropertyChanged -= new KVL_PropertyEventHandler(PCBTemperatureChangedEvent);
				if (bitStatusCtrl != null)
					bitStatusCtrl.PropertyChanged -= new KVL_PropertyEventHandler(BITStatusChangedEvent);
				if (colorCodingCtrl != null)
					colorCodingCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ColorCodingChangedEvent);
				if (imageSizeCtrl != null)
					imageSizeCtrl.PropertyChanged -= new KVL_PropertyEventHandler(ImageSizeChangedEvent);
				if (tbfCtrl != null)
					tbfCtrl.PropertyChanged -= new KVL_PropertyEventHandler(FrameRateChangedEvent);
				if (measureValuesCtrl[0] != null)
					measureValuesCtrl[0].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				if (measureValuesCtrl[1] != null)
					measureValuesCtrl[1].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				if (measureValuesCtrl[2] != null)
					measureValuesCtrl[2].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				if (patternGeneratorCtrl != null)
					patternGeneratorCtrl.PropertyChanged -= new KVL_PropertyEventHandler(PatternChangedEvent);

				// Clearing all references lets the next initialized event pass the all-null check
				// and fetch them again.
				deviceNameCtrl = null;
				serialNumberCtrl = null;
				revisionCtrl = null;
				ccdTempCtrl = null;
				pcbTempCtrl = null;
				bitStatusCtrl = null;
				colorCodingCtrl = null;
				imageSizeCtrl = null;
				tbfCtrl = null;
				measureValuesCtrl[0] = null;
				measureValuesCtrl[1] = null;
				measureValuesCtrl[2] = null;
				patternGeneratorCtrl = null;
			}
		}

		/// <summary>
		/// Runs on the UI thread every 1000 ms and redraws every row from the cached fields,
		/// whether or not the value changed.
		/// </summary>
		private void timerTick(object sender, EventArgs e)
		{
			UpdateDeviceName();
			UpdateSerialNumber();
			UpdateRevision();
			UpdateCCDTemp();
			UpdatePCBTemp();
			UpdateBitStatus();
			UpdateColorCoding();
			UpdateImageSize();
			UpdateFrameRate();
			UpdateMeasureValues();
			UpdatePatternGenerator();
		}

		/// <summary>
		/// Parses the selected name back into the pattern enum, converts it to a byte and writes it
		/// to the control's Current. The control may then raise PatternChanged, which updates
		/// testPattern.
		/// </summary>
		private void TestPatternChanged(object sender, EventArgs e)
		{
			ComboBox combobox = sender as ComboBox;

			if (patternGeneratorCtrl != null)
			{
				byte pattern = Convert.ToByte(Enum.Parse(patternGeneratorCtrl.Range, combobox.SelectedItem.ToString()));
				patternGeneratorCtrl.Current = pattern;
			}
		}

		/// <summary>
		/// Subscribes frame rate, the three measure values and both temperatures, then reads each
		/// current value and redraws its row at once. It has an effect only after GetControls has
		/// set the references; UpdateMeasureValues may run up to three times here.
		/// </summary>
		public void AddMeasureValuesHandler()
		{
			if (tbfCtrl != null)
			{
				tbfCtrl.PropertyChanged += new KVL_PropertyEventHandler(FrameRateChangedEvent);
				tbf = tbfCtrl.Current;
				UpdateFrameRate();
			}
			if (measureValuesCtrl[0] != null)
			{
				measureValuesCtrl[0].PropertyChanged += new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				measureValues[0] = measureValuesCtrl[0].Current;
				UpdateMeasureValues();
			}
			if (measureValuesCtrl[1] != null)
			{
				measureValuesCtrl[1].PropertyChanged += new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				measureValues[1] = measureValuesCtrl[1].Current;
				UpdateMeasureValues();
			}
			if (measureValuesCtrl[2] != null)
			{
				measureValuesCtrl[2].PropertyChanged += new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
				measureValues[2] = measureValuesCtrl[2].Current;
				UpdateMeasureValues();
			}
			if (ccdTempCtrl != null)
			{
				ccdTempCtrl.PropertyChanged += new KVL_PropertyEventHandler(CCDTemperatureChangedEvent);
				ccdTemp = ccdTempCtrl.Current;
				UpdateCCDTemp();
			}
			if (pcbTempCtrl != null)
			{
				pcbTempCtrl.PropertyChanged += new KVL_PropertyEventHandler(PCBTemperatureChangedEvent);
				pcbTemp = pcbTempCtrl.Current;
				UpdatePCBTemp();
			}
		}

		/// <summary>
		/// Detaches the same set of handlers that AddMeasureValuesHandler attaches but keeps the
		/// references, so the handlers can be attached again. Cached values stay, and the timer
		/// keeps showing the last readings.
		/// </summary>
		public void RemoveMeasureValuesHandler()
		{
			if (tbfCtrl != null)
			{
				tbfCtrl.PropertyChanged -= new KVL_PropertyEventHandler(FrameRateChangedEvent);
			}
			if (measureValuesCtrl[0] != null)
			{
				measureValuesCtrl[0].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
			}
			if (measureValuesCtrl[1] != null)
			{
				measureValuesCtrl[1].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
			}
			if (measureValuesCtrl[2] != null)
			{
				measureValuesCtrl[2].PropertyChanged -= new KVL_PropertyEventHandler(MeasureValuesChangedEvent);
			}
			if (ccdTempCtrl != null)
			{
				ccdTempCtrl.PropertyChanged -= new KVL_PropertyEventHandler(CCDTemperatureChangedEvent);
			}
			if (pcbTempCtrl != null)
			{
				pcbTempCtrl.PropertyChanged -= new KVL_PropertyEventHandler(PCBTemperatureChangedEvent);
			}
		}
		#endregion
	}
}
