/*
 * Shows a camera's current settings as a two-column list (label, formatted value) and lets the
 * user save the settings to a profile file or load them from one. Assigning Component subscribes
 * to the component's state changes. Once the component is initialized, GetControls builds the
 * rows, gets one property object per setting from the base camera control, subscribes to each
 * object's change event and copies its current value into a cached field. A one-second timer then
 * rewrites every value cell from those cached fields. When the component reports it is no longer
 * initialized, the timer stops and every property reference is set to null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using de.belderio.VideoLibrary.Controls;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM.Controls.Diagnostics {
	/// <summary>
	/// Memory administration and file object
	/// </summary>
	public class Persistency : System.Windows.Forms.UserControl {

		/// <summary>
		/// Component whose BaseCameraControl supplies every property object and the profile save
		/// and load calls; it is set only through the Component property.
		/// </summary>
		private DXMComponent dxmComponent;
		/// <summary>
		/// Property objects taken from the base camera control in GetControls. Any of them may be
		/// null if the camera does not provide that property, and all are set back to null when the
		/// component stops being initialized.
		/// </summary>
		private KVL_String deviceNameCtrl;
		private KVL_Version fumoVersionCtrl;
		private KVL_Exposure exposureCtrl;
        private KVL_UInt32 pixelClockCtrl;
        private KVL_UInt16 gainCtrl;
		private KVL_Byte autoLevelCtrl;
		private KVL_SByte gammaIndexCtrl;
		private KVL_Byte contrastCtrl;
		private KVL_UInt16 brightnessCtrl;
		private KVL_Byte edgeCtrl;
		private KVL_Enum lightSourceCtrl;
		private KVL_RGB rgbCtrl;
		private KVL_Byte saturationCtrl;
		private KVL_Binning binningCtrl;
		private KVL_Area aoiCtrl;
		private KVL_Area measureWindowCtrl;
		private KVL_Bool lgShow1Ctrl;
		private KVL_Bool lgShow2Ctrl;
		private KVL_Position lgPosition1Ctrl;
		private KVL_Position lgPosition2Ctrl;
		private KVL_StyleLG lgStyle1Ctrl;
		private KVL_StyleLG lgStyle2Ctrl;
		private KVL_SizeLG lgSizeCtrl;
		private KVL_Enum patternGeneratorCtrl;
		private KVL_Enum loadSettingsCtrl;
		private KVL_UInt32 readoutTimeCtrl;

		/// <summary>
		/// Cached copies of each property object's Current value. The change handlers and
		/// GetControls write them, and the Update methods read them on every timer tick, so a new
		/// value shows up no later than the next tick.
		/// </summary>
		private string deviceName;
		private KVersion fumoVersion;
		private KExposureTime exposure;
		private uint pixelClock;
        private ushort gain;
		private byte autoLevel;
		private sbyte gammaIndex;
		private byte contrast;
		private ushort brightness;
		private byte edge;
		private byte lightSource;
		private KRgb rgb;
		private byte saturation;
		private KBinningHV binning;
		private KArea aoi;
		private KArea measureWindow;
		private bool lgShow1;
		private bool lgShow2;
		private KPosition lgPosition1;
		private KPosition lgPosition2;
		private KStyleLG lgStyle1;
		private KStyleLG lgStyle2;
		private KSizeLG lgSize;
		private byte patternGenerator;
		/// <summary>
		/// Property names passed to SaveProfile; saving does nothing while this is null.
		/// </summary>
		private List<string> profilePropList;
		/// <summary>
		/// Localized row labels. Update methods find their row with FindItemWithText, which returns
		/// the first row whose text begins with the search string, so a label that is a prefix of
		/// an earlier label would resolve to that earlier row.
		/// </summary>
		private string[] itemList;
		/// <summary>
		/// Looks up row labels and value texts (mode names, colours, line styles) from the
		/// StringTable resources of this assembly.
		/// </summary>
		private System.Resources.ResourceManager resourceManager;

		private System.ComponentModel.IContainer components;
		private GroupBox groupBox;
		private ListView listView;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private Button buttonLoadProfile;
		private Button buttonSaveProfile;
		private Timer timer;
		private OpenFileDialog openFileDialog1;
		private SaveFileDialog saveFileDialog1;

		private string appName = "";
		/// <summary>
		/// Both file dialogs open in this folder, which starts as the user's Personal folder and
		/// becomes the folder of the last file saved or loaded.
		/// </summary>
		private string initialFileDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		/// <summary>
		/// The initial directory for profile loading/saving
		/// </summary>
		public string InitialFileDir {
			get { return initialFileDir; }
			set { initialFileDir = value; }
		}
		#region Events handling
		/// <summary>
		/// Like the handlers below it, this only refreshes the cached field, and the list shows the
		/// new value on the next timer tick. The null check makes it do nothing after
		/// DxmComponentStateChanged has cleared the reference, because the subscription itself is
		/// never removed.
		/// </summary>
		public void DeviceNameChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.deviceNameCtrl != null) {
				deviceName = deviceNameCtrl.Current;
			}
		}

		public void ExposureChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.exposureCtrl != null) {
				exposure = exposureCtrl.Current;
			}
		}

		public void GainChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.gainCtrl != null) {
				gain = gainCtrl.Current;
			}
		}

		public void AutoLevelChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.autoLevelCtrl != null) {
				autoLevel = autoLevelCtrl.Current;
			}
		}

		public void GammaIndexChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.gammaIndexCtrl != null) {
				gammaIndex = gammaIndexCtrl.Current;
			}
		}

		public void ContrastChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.contrastCtrl != null) {
				contrast = contrastCtrl.Current;
			}
		}

		public void BrightnessChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.brightnessCtrl != null) {
				brightness = brightnessCtrl.Current;
			}
		}

		public void EdgeChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.edgeCtrl != null) {
				edge = edgeCtrl.Current;
			}
		}

		public void LightSourceChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.lightSourceCtrl != null) {
				lightSource = lightSourceCtrl.Current;
			}
		}

		public void RGBChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.rgbCtrl != null) {
				rgb = rgbCtrl.Current;
			}
		}

		public void SaturationChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.saturationCtrl != null) {
				saturation = saturationCtrl.Current;
			}
		}

		public void BinningChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.binningCtrl != null) {
				binning = binningCtrl.Current;
			}
		}

		public void AOIChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.aoiCtrl != null) {
				aoi = aoiCtrl.Current;
			}
		}

		public void MeasureWindowChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.measureWindowCtrl != null) {
				measureWindow = measureWindowCtrl.Current;
			}
		}

		public void LgShow1ChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.lgShow1Ctrl != null) {
				lgShow1 = lgShow1Ctrl.Current;
			}
		}

		public void LgShow2ChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.lgShow2Ctrl != null) {
				lgShow2 = lgShow2Ctrl.Current;
			}
		}

		public void LgPosition1ChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.lgPosition1Ctrl != null) {
				lgPosition1 = lgPosition1Ctrl.Current;
			}
		}

		public void LgPosition2ChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.lgPosition2Ctrl != null) {
				lgPosition2 = lgPosition2Ctrl.Current;
			}
		}

		public void LgStyle1ChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.lgStyle1Ctrl != null) {
				lgStyle1 = lgStyle1Ctrl.Current;
			}
		}

		public void LgStyle2ChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.lgStyle2Ctrl != null) {
				lgStyle2 = lgStyle2Ctrl.Current;
			}
		}

		public void LgSizeChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.lgSizeCtrl != null) {
				lgSize = lgSizeCtrl.Current;
			}
		}

		public void PatternGeneratorChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.patternGeneratorCtrl != null) {
				patternGenerator = patternGeneratorCtrl.Current;
			}
		}

		/// <summary>
		/// Besides caching the clock, this redraws the exposure cell at once instead of waiting for
		/// the timer.
		/// </summary>
		public void PixelClockChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.pixelClockCtrl != null) {
				pixelClock = pixelClockCtrl.Current;
				UpdateExposure();
			}
		}

		/// <summary>
		/// Caches nothing; a readout time change only redraws the exposure cell from the cached
		/// exposure value.
		/// </summary>
		public void ReadoutTimeChangedEvent(object sender, KVL_PropertyEventArgs args) {
			if (this.readoutTimeCtrl != null) {
				UpdateExposure();
			}
		}
		#endregion Events handling
		/// <summary>
		/// Constructor
		/// </summary>
        public Persistency() {
			// Created before InitializeComponent so the string table is ready when FillList and
			// the Update methods run.
			this.resourceManager = new System.Resources.ResourceManager("de.belderio.VideoLibrary.Source.DXM.Controls.StringTable", System.Reflection.Assembly.GetExecutingAssembly());
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Performs the initial list filling
		/// </summary>
		public void FillList() {
			// Any exception, for example from a null component or BaseCameraControl, is swallowed,
			// leaving the list with whatever rows were added before the failure.
			try {
				// Colour cameras get 25 rows. Monochrome cameras get 21, because the edge, light
				// source, colour balance and saturation rows are left out.
				if (dxmComponent.BaseCameraControl.IsColorCamera) {
					this.itemList = new string[] {	resourceManager.GetString("exposureTime"),
													resourceManager.GetString("gain"), 
													resourceManager.GetString("automaticLevel"),
													resourceManager.GetString("gammaIndex"),
													resourceManager.GetString("contrast"),
													resourceManager.GetString("brightness"),
													resourceManager.GetString("edge"),
													resourceManager.GetString("typeOfLightSource"),
													resourceManager.GetString("colorBalance"),
													resourceManager.GetString("colorSaturation"),
													resourceManager.GetString("binning"),
													resourceManager.GetString("roaPosition"),
													resourceManager.GetString("roaSize"),
													resourceManager.GetString("mwMode"),
													resourceManager.GetString("mwPosition"),
													resourceManager.GetString("mwSize"),
													resourceManager.GetString("rtcl1Position"),
													resourceManager.GetString("rtcl1Line"),
													resourceManager.GetString("rtcl1Mode"),
													resourceManager.GetString("rtcl1Color"),
													resourceManager.GetString("rtcl2Position"),
													resourceManager.GetString("rtcl2Line"),
													resourceManager.GetString("rtcl2Mode"),
													resourceManager.GetString("rtcl2Color"),
													resourceManager.GetString("testPattern")};
				} else {
					this.itemList = new string[] {	resourceManager.GetString("exposureTime"),
													resourceManager.GetString("gain"), 
													resourceManager.GetString("automaticLevel"),
													resourceManager.GetString("gammaIndex"),
													resourceManager.GetString("contrast"),
													resourceManager.GetString("brightness"),
													resourceManager.GetString("binning"),
													resourceManager.GetString("roaPosition"),
													resourceManager.GetString("roaSize"),
													resourceManager.GetString("mwMode"),
													resourceManager.GetString("mwPosition"),
													resourceManager.GetString("mwSize"),
													resourceManager.GetString("rtcl1Position"),
													resourceManager.GetString("rtcl1Line"),
													resourceManager.GetString("rtcl1Mode"),
													resourceManager.GetString("rtcl1Color"),
													resourceManager.GetString("rtcl2Position"),
													resourceManager.GetString("rtcl2Line"),
													resourceManager.GetString("rtcl2Mode"),
													resourceManager.GetString("rtcl2Color"),
													resourceManager.GetString("testPattern")};
				}
				// Clearing first keeps repeated calls (one per GetControls) from duplicating rows.
				this.listView.Items.Clear();
				for(int i=0; i<itemList.Length; i++){
					listView.Items.Add(new ListViewItem(itemList[i]));
					// Each row starts with an empty value cell, so later Update calls take the
					// path that overwrites column 1.
					this.listView.Items[i].SubItems.Add("");
					this.listView.Items[i].ForeColor = System.Drawing.Color.Black;
					// Integer division tests for an even index. For i = 3, 3/2*2 = 2, which is not
					// 3, so row 3 gets WhiteSmoke, giving alternating row stripes.
					if (i/2 * 2 == i) {
						this.listView.Items[i].BackColor = System.Drawing.Color.White;
					} else {
						this.listView.Items[i].BackColor = System.Drawing.Color.WhiteSmoke;
					}
				}
			} catch (System.Exception) {

			}
		}
		/// <summary>
		/// The application's name
		/// </summary>
		public string ApplicationName {
			// Write-only; stores the name in appName.
			set { this.appName = value; }
		}
		/// <summary>
		/// The properties included in the current profile
		/// </summary>
		public List<string> ProfilePropList {
			// Write-only; until it is set, the Save button has no effect.
			set {
				this.profilePropList = value;
			}
		}

		/// <summary>
		/// The assigned DXM component
		/// </summary>
		[ToolboxItem(true)]
		public DXMComponent Component {
			get { return dxmComponent; }
			// Subscribes to the component's state event each time a non-null component is
			// assigned. If the component is already initialized, the controls are fetched and the
			// timer started now; otherwise DxmComponentStateChanged does this when initialization
			// is reported.
			set {
				dxmComponent = value;
				if (dxmComponent != null) {
					dxmComponent.ComponentState += new ComponentStateEventHandler(DxmComponentStateChanged);
					if (dxmComponent.Initialized) {
						GetControls();
						timer.Start();
					}
				}
			}
		}
		
		/// <summary>
		/// Formats a time given in seconds, choosing the unit and the number of decimals from the
		/// exposure base and the value's magnitude. For Base_PixelClock and 2.5E-5, the value falls
		/// below 1E-4, is multiplied by 1E6 and formatted as "25.0 µs". A base not listed here
		/// returns an empty string.
		/// </summary>
		private string ScaleTimeValues(double value, int exposureBase) {
			string newValue = "";
			switch (exposureBase){
				case (int)DXMEnums.ExposureBase.Base_PixelClock:
					if (value < 1E-6){
						newValue = (value * 1E6).ToString("0.000 µs");
					}else if (value < 1E-5){
						newValue = (value * 1E6).ToString("0.00 µs");
					}else if (value < 1E-4){
						newValue = (value * 1E6).ToString("0.0 µs");
					}else if (value < 1E-3){
						newValue = (value * 1E3).ToString("0.00 ms");
					}else if (value < 1E-2){
						newValue = (value * 1E3).ToString("0.0 ms");
					}else if (value < 1E-1){
						newValue = (value * 1E3).ToString("0 ms");
					}else{
						newValue = value.ToString("0.00 s");
					}
					break;

				// With a 1 µs base, 0.0042 falls below 1E-2 and becomes 4.2 ms, formatted as "4.20
				// ms".
				case (int)DXMEnums.ExposureBase.Base_1µs:
					if (value < 1E-4){
						newValue = (value * 1E6).ToString("0 µs");
					}else if (value < 1E-3){
						newValue = (value * 1E3).ToString("0.000 ms");
					}else if (value < 1E-2){
						newValue = (value * 1E3).ToString("0.00 ms");
					}else if (value < 1E-1){
						newValue = (value * 1E3).ToString("0.0 ms");
					}else{
						newValue = value.ToString("0.00 s");
					}
					break;

				// Values below 1E-3 and below 1E-2 both get two decimals in ms; from 1 s on, one
				// decimal is shown, and from 10 s on, none.
				case (int)DXMEnums.ExposureBase.Base_10µs:
					if (value < 1E-3){
						newValue = (value * 1E3).ToString("0.00 ms");
					}else if (value < 1E-2){
						newValue = (value * 1E3).ToString("0.00 ms");
					}else if (value < 1E-1){
						newValue = (value * 1E3).ToString("0.0 ms");
					}else if (value < 1){
						newValue = value.ToString("0.00 s");
					}else if (value < 10){
						newValue = value.ToString("0.0 s");
					}else{
						newValue = value.ToString("0 s");
					}
					break;

				// With a 100 µs base, everything under 0.1 s shows one decimal in ms; 0.05 gives
				// "50.0 ms".
				case (int)DXMEnums.ExposureBase.Base_100µs:
					if (value < 1E-2){
						newValue = (value * 1E3).ToString("0.0 ms");
					}else if (value < 1E-1){
						newValue = (value * 1E3).ToString("0.0 ms");
					}else if (value < 1){
						newValue = value.ToString("0.00 s");
					}else if (value < 10){
						newValue = value.ToString("0.0 s");
					}else{
						newValue = value.ToString("0 s");
					}
					break;

				// With a 1 ms base, times under 0.1 s are whole milliseconds: 0.05 gives "50 ms".
				case (int)DXMEnums.ExposureBase.Base_1ms:
					if (value < 1E-1){
						newValue = (value * 1E3).ToString("0 ms");
					}else if (value < 1){
						newValue = value.ToString("0.00 s");
					}else if (value < 10){
						newValue = value.ToString("0.0 s");
					}else{
						newValue = value.ToString("0 s");
					}
					break;

				case (int)DXMEnums.ExposureBase.Base_10ms:
					if (value < 1){
						newValue = value.ToString("0.00 s");
					}else if (value < 10){
						newValue = value.ToString("0.0 s");
					}else{
						newValue = value.ToString("0 s");
					}
					break;

				// With a 100 ms base there is no millisecond range; 0.3 gives "0.3 s".
				case (int)DXMEnums.ExposureBase.Base_100ms:
					if (value < 10){
						newValue = value.ToString("0.0 s");
					}else{
						newValue = value.ToString("0 s");
					}
					break;

				case (int)DXMEnums.ExposureBase.Base_1s:
					// A 1 s base is always shown as whole seconds.
					newValue = value.ToString("0 s");
					break;
			}

			return newValue;
		}

		/// <summary>
		/// Turns the cached exposure (base and counter) into an index of the exposure time lookup
		/// table, reads the time at that index and lets the table format it. This assumes the
		/// component and its BaseCameraControl are set, which holds once GetControls has run.
		/// </summary>
		private void UpdateExposure() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("exposureTime"));
			if (item != null) {
				int index = dxmComponent.BaseCameraControl.DxmExposureTimeExponControl.ExpTimeLUT.ToIndexValue(exposure.exBase, exposure.exCounter);
				double value = dxmComponent.BaseCameraControl.DxmExposureTimeExponControl.ExpTimeLUT[index];
				
				string newValue = dxmComponent.BaseCameraControl.DxmExposureTimeExponControl.ExpTimeLUT.ToString(value);
				// The same pattern is used in every Update method. A row with one subitem has only
				// its label, so the value is added as column 1; otherwise column 1 is overwritten.
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
		}

		/// <summary>
		/// Needs the gain object for its Max, so it returns early when that object is missing.
		/// </summary>
		private void UpdateGain() {
			if (this.gainCtrl == null) return;
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("gain"));
			if (item != null) {
                // Maps the raw gain linearly onto 0 to 18 dB over the control's range. With Max
                // 1023 and gain 512, 18/1023*512 ≈ 9.01, shown as "9.0 dB".
                double newValue = 18.0 / gainCtrl.Max * Convert.ToDouble(this.gain);
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue.ToString("0.0 dB"));
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue.ToString("0.0 dB");
					}
				}
			}
		}

		private void UpdateAutoLevel() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("automaticLevel"));
			if (item != null) {
				// A level of 128 gives 128/2.55 ≈ 50.2, shown as "50.2 %"; 255 gives 100.0 %.
				double newValue = Convert.ToDouble(this.autoLevel) / 2.55; //100% /2,55
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue.ToString("0.0") + " %");
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue.ToString("0.0") + " %";
					}
				}
			}
		}

		private void UpdateGammaIndex() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("gammaIndex"));
			if (item != null) {
				// Turns the signed index into a gamma value with an exponential curve. Index 0
				// gives 1.00, index 5 gives 0.9967*e^-0.496 ≈ 0.61, and index -5 gives ≈ 1.64.
				string newValue = (0.9967 * Math.Exp(-0.0992 * Convert.ToDouble(this.gammaIndex))).ToString("0.00");
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
		}

		private void UpdateContrast() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("contrast"));
			if (item != null) {
				// Contrast is shown in units of 1/32: a raw 32 shows "1.00" and 48 shows "1.50".
				double newValue = (double)this.contrast / 32.0;
				if (item.SubItems.Count == 1) {

					item.SubItems.Add(newValue.ToString("0.00"));
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue.ToString("0.00");
					}
				}
			}
		}

		/// <summary>
		/// Brightness is shown as the raw number, without scaling.
		/// </summary>
		private void UpdateBrightness() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("brightness"));
			if (item != null) {
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(this.brightness.ToString());
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = this.brightness.ToString();
					}
				}
			}
		}

		/// <summary>
		/// The sharpness value is shown as the raw number.
		/// </summary>
		private void UpdateEdge() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("edge"));
			if (item != null) {
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(this.edge.ToString());
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = this.edge.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Shows the enum identifier of the matching light source type, not a localized string. Any
		/// value that matches no listed type leaves the cell empty.
		/// </summary>
		private void UpdateLightSource() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("typeOfLightSource"));
			if (item != null) {
				string newValue = "";
				switch (Convert.ToInt32(this.lightSource)) {
					case (int)DXMEnums.LightSourceTypes.Daylight:
						newValue = DXMEnums.LightSourceTypes.Daylight.ToString();
						break;
					case (int)DXMEnums.LightSourceTypes.Halogen:
						newValue = DXMEnums.LightSourceTypes.Halogen.ToString();
						break;
					case (int)DXMEnums.LightSourceTypes.Led:
						newValue = DXMEnums.LightSourceTypes.Led.ToString();
						break;
					case (int)DXMEnums.LightSourceTypes.Linear:
						newValue = DXMEnums.LightSourceTypes.Linear.ToString();
						break;
				}
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
		}

		private void UpdateRGB() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("colorBalance"));
			if (item != null) {				
				// Shown as "red / green / blue" from the raw channel values.
				string newValues = rgb.red.ToString() + " / " + rgb.green.ToString() + " / " + rgb.blue.ToString();
				if (item.SubItems.Count == 1) {					
					item.SubItems.Add(newValues);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValues;
					}
				}
			}
		}

		/// <summary>
		/// The value is written only when the cached function model major version is 2 or higher.
		/// That version is read once in GetControls and has no change handler; on lower versions
		/// the cell keeps the empty text set by FillList.
		/// </summary>
		private void UpdateSaturation() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("colorSaturation"));
			if (fumoVersion.major >= 2) {
				if (item != null) {
					if (item.SubItems.Count == 1) {
						item.SubItems.Add(this.saturation.ToString());
					} else {
						if (item.SubItems.Count > 1) {
							item.SubItems[1].Text = this.saturation.ToString();
						}
					}
				}
			}
		}

		/// <summary>
		/// The text is the localized binning label, a space, the horizontal factor with "x", then
		/// the vertical factor. For example, h = 2 and v = 2 give "&lt;label&gt; 2x2". A factor
		/// outside 1 to 8 adds nothing for that axis.
		/// </summary>
		private void UpdateBinning() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("binning"));
			if (item != null) {
				string newValue = resourceManager.GetString("binning") + " ";
				switch (Convert.ToInt32(binning.hBinning)) {
					case 1:
						newValue += "1x";
						break;
					case 2:
						newValue += "2x";
						break;
					case 3:
						newValue += "3x";
						break;
					case 4:
						newValue += "4x";
						break;
					case 5:
						newValue += "5x";
						break;
					case 6:
						newValue += "6x";
						break;
					case 7:
						newValue += "7x";
						break;
					case 8:
						newValue += "8x";
						break;
				}
				switch (Convert.ToInt32(binning.vBinning)) {
					case 1:
						newValue += "1";
						break;
					case 2:
						newValue += "2";
						break;
					case 3:
						newValue += "3";
						break;
					case 4:
						newValue += "4";
						break;
					case 5:
						newValue += "5";
						break;
					case 6:
						newValue += "6";
						break;
					case 7:
						newValue += "7";
						break;
					case 8:
						newValue += "8";
						break;
				}
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
		}

		private void UpdateAOI() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("roaPosition"));
			if (item != null) {
				// The position row shows the area's start corner as "x / y".
				string newValue = aoi.start.x.ToString() + " / " + aoi.start.y.ToString();
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
			item = this.listView.FindItemWithText(resourceManager.GetString("roaSize"));
			if (item != null){
				// Sizes are inclusive of both ends: start 0 and end 639 give a width of 640.
				string newValue = (aoi.end.x - aoi.start.x + 1).ToString() + " / " + (aoi.end.y - aoi.start.y + 1).ToString();
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
		}

		/// <summary>
		/// Classifies the measure window relative to the readout area. Unlike the other Update
		/// methods, it re-reads both areas from their property objects and writes them into the
		/// cache, so it needs both objects and returns early if either is missing.
		/// </summary>
		private void UpdateMeasureWindowMode(){
			if (this.aoiCtrl == null) return;
			if (this.measureWindowCtrl == null) return;
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("mwMode"));
			if (item != null) {
				string newValue = "";
				aoi = aoiCtrl.Current;
				measureWindow = measureWindowCtrl.Current;
				// The tolerance is 1/40 of the area's x extent in integer pixels, and it is used
				// for both axes.
				int tolerance = (aoi.end.x - aoi.start.x) / 40;
				// For Spot, the window must start near one quarter and end near three quarters of
				// the area extent. For an area from 0 to 799, the tolerance is 19 and the targets
				// are 199 and 599; a window from 200 to 600 misses them by 1 and counts as Spot if
				// y matches too.
				int dxSpot = Math.Abs(measureWindow.start.x - (aoi.end.x - aoi.start.x) / 4);
				int dySpot = Math.Abs(measureWindow.start.y - (aoi.end.y - aoi.start.y) / 4);
				int dx2Spot = Math.Abs(measureWindow.end.x - (aoi.end.x - aoi.start.x) * 3 / 4);
				int dy2Spot = Math.Abs(measureWindow.end.y - (aoi.end.y - aoi.start.y) * 3 / 4);
				// Integral compares the window edges with the area edges, counted from zero like
				// the window, adjusted by 16. Because 16 is added, the start offsets pass only
				// when the tolerance is at least 16, which needs an area width of 640 or more.
				int dxIntegral = Math.Abs(measureWindow.start.x) + 16;
				int dyIntegral = Math.Abs(measureWindow.start.y) + 16;
				int dx2Integral = Math.Abs(measureWindow.end.x - (aoi.end.x - aoi.start.x)) - 16;
				int dy2Integral = Math.Abs(measureWindow.end.y - (aoi.end.y - aoi.start.y)) - 16;
				// Spot is tested before Integral, so a window that fits both is reported as Spot.
				// Anything that fits neither is reported as Specific.
				if (dxSpot <= tolerance && dySpot <= tolerance && dx2Spot <= tolerance && dy2Spot <= tolerance) {
					newValue = resourceManager.GetString("mwModeSpot");
				} else if (dxIntegral <= tolerance && dyIntegral <= tolerance && dx2Integral <= tolerance && dy2Integral <= tolerance) {
					newValue = resourceManager.GetString("mwModeIntegral");
				} else {
					newValue = resourceManager.GetString("mwModeSpecific");
				}
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
		}

		/// <summary>
		/// Shows the measure window's start corner and its inclusive size, computed the same way as
		/// for the readout area.
		/// </summary>
		private void UpdateMeasureWindow() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("mwPosition"));
			if (item != null) {
				string newValue = measureWindow.start.x.ToString() + " / " + measureWindow.start.y.ToString();
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
			item = this.listView.FindItemWithText(resourceManager.GetString("mwSize"));
			if (item != null){
				string newValue = (measureWindow.end.x - measureWindow.start.x + 1).ToString() + " / " + (measureWindow.end.y - measureWindow.start.y + 1).ToString();
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
		}
		
		/// <summary>
		/// Fills the four rows for the first line generator. Each row stays in the list, but its
		/// value is blanked while lgShow1 is false.
		/// </summary>
		private void UpdateReticle1() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("rtcl1Position"));
			if (item != null) {
				string newValue = lgPosition1.x.ToString() + " / " + lgPosition1.y.ToString();
				if (item.SubItems.Count == 1) {
					if (lgShow1) {
						item.SubItems.Add(newValue);
					} else {
						item.SubItems.Add("");
					}
				} else {
					if (item.SubItems.Count > 1) {
						if (lgShow1) {
							item.SubItems[1].Text = newValue;
						} else {
							item.SubItems[1].Text = "";
						}
					}
				}
			}
			item = this.listView.FindItemWithText(resourceManager.GetString("rtcl1Line"));
			if (item != null) {
				// Line width comes from the single shared lgSize, so both generators show the same
				// width.
				string newValue =lgSize.width.ToString();
				if (item.SubItems.Count == 1) {
					if (lgShow1) {
						item.SubItems.Add(newValue);
					} else {
						item.SubItems.Add("");
					}
				} else {
					if (item.SubItems.Count > 1) {
						if (lgShow1) {
							item.SubItems[1].Text = newValue;
						} else {
							item.SubItems[1].Text = "";
						}
					}
				}
			}
			item = this.listView.FindItemWithText(resourceManager.GetString("rtcl1Mode"));
			if (item != null) {
				string newValue =  "";
				// Styles other than Dashed or Solid leave the cell empty.
				switch (Convert.ToInt32(this.lgStyle1.style)) {
					case (int)DXMEnums.LineStyles.Dashed:
						newValue = resourceManager.GetString("dashed");
						break;
					case (int)DXMEnums.LineStyles.Solid:
						newValue = resourceManager.GetString("solid");
						break;
				}
				if (item.SubItems.Count == 1) {
					if (lgShow1) {
						item.SubItems.Add(newValue);
					} else {
						item.SubItems.Add("");
					}
				} else {
					if (item.SubItems.Count > 1) {
						if (lgShow1) {
							item.SubItems[1].Text = newValue;
						} else {
							item.SubItems[1].Text = "";
						}
					}
				}
			}
			item = this.listView.FindItemWithText(resourceManager.GetString("rtcl1Color"));
			if (item != null) {
				string newValue =  "";
				// Colour and monochrome cameras use different colour enums, so the same raw number
				// can mean different colours. The enum is chosen by camera type, and a value that
				// matches nothing leaves the cell empty.
				if(this.dxmComponent.BaseCameraControl.IsColorCamera) {
					switch (Convert.ToInt32(this.lgStyle1.color)) {
						case (int)DXMEnums.ColorsCol.Black:
							newValue = resourceManager.GetString("black");
							break;
						case (int)DXMEnums.ColorsCol.Blue:
							newValue = resourceManager.GetString("blue");
							break;
						case (int)DXMEnums.ColorsCol.Green:
							newValue = resourceManager.GetString("green");
							break;
						case (int)DXMEnums.ColorsCol.Red:
							newValue = resourceManager.GetString("red");
							break;
						case (int)DXMEnums.ColorsCol.White:
							newValue = resourceManager.GetString("white");
							break;
					}
				} else {
					switch (Convert.ToInt32(this.lgStyle1.color)) {
						case (int)DXMEnums.ColorsMono.Black:
							newValue = resourceManager.GetString("black");
							break;
						case (int)DXMEnums.ColorsMono.Gray25:
							newValue = resourceManager.GetString("gray25");
							break;
						case (int)DXMEnums.ColorsMono.Gray50:
							newValue = resourceManager.GetString("gray50");
							break;
						case (int)DXMEnums.ColorsMono.Gray75:
							newValue = resourceManager.GetString("gray75");
							break;
						case (int)DXMEnums.ColorsMono.White:
							newValue = resourceManager.GetString("white");
							break;
					}
				}
				if (item.SubItems.Count == 1) {
					if (lgShow1) {
						item.SubItems.Add(newValue);
					} else {
						item.SubItems.Add("");
					}
				} else {
					if (item.SubItems.Count > 1) {
						if (lgShow1) {
							item.SubItems[1].Text = newValue;
						} else {
							item.SubItems[1].Text = "";
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors UpdateReticle1 for the second line generator, using lgShow2, lgPosition2 and
		/// lgStyle2 with the same shared width.
		/// </summary>
		private void UpdateReticle2() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("rtcl2Position"));
			if (item != null) {
				string newValue = lgPosition2.x.ToString() + " / " + lgPosition2.y.ToString();
				if (item.SubItems.Count == 1) {
					if (lgShow2) {
						item.SubItems.Add(newValue);
					} else {
						item.SubItems.Add("");
					}
				} else {
					if (item.SubItems.Count > 1) {
						if (lgShow2) {
							item.SubItems[1].Text = newValue;
						} else {
							item.SubItems[1].Text = "";
						}
					}
				}
			}
			item = this.listView.FindItemWithText(resourceManager.GetString("rtcl2Line"));
			if (item != null) {
				string newValue =lgSize.width.ToString();
				if (item.SubItems.Count == 1) {
					if (lgShow2) {
						item.SubItems.Add(newValue);
					} else {
						item.SubItems.Add("");
					}
				} else {
					if (item.SubItems.Count > 1) {
						if (lgShow2) {
							item.SubItems[1].Text = newValue;
						} else {
							item.SubItems[1].Text = "";
						}
					}
				}
			}
			item = this.listView.FindItemWithText(resourceManager.GetString("rtcl2Mode"));
			if (item != null) {
				string newValue =  "";
				switch (Convert.ToInt32(this.lgStyle2.style)) {
					case (int)DXMEnums.LineStyles.Dashed:
						newValue = resourceManager.GetString("dashed");
						break;
					case (int)DXMEnums.LineStyles.Solid:
						newValue = resourceManager.GetString("solid");
						break;
				}
				if (item.SubItems.Count == 1) {
					if (lgShow2) {
						item.SubItems.Add(newValue);
					} else {
						item.SubItems.Add("");
					}
				} else {
					if (item.SubItems.Count > 1) {
						if (lgShow2) {
							item.SubItems[1].Text = newValue;
						} else {
							item.SubItems[1].Text = "";
						}
					}
				}
			}
			item = this.listView.FindItemWithText(resourceManager.GetString("rtcl2Color"));
			if (item != null) {
				string newValue =  "";
				if(this.dxmComponent.BaseCameraControl.IsColorCamera) {
					switch (Convert.ToInt32(this.lgStyle2.color)) {
						case (int)DXMEnums.ColorsCol.Black:
							newValue = resourceManager.GetString("black");
							break;
						case (int)DXMEnums.ColorsCol.Blue:
							newValue = resourceManager.GetString("blue");
							break;
						case (int)DXMEnums.ColorsCol.Green:
							newValue = resourceManager.GetString("green");
							break;
						case (int)DXMEnums.ColorsCol.Red:
							newValue = resourceManager.GetString("red");
							break;
						case (int)DXMEnums.ColorsCol.White:
							newValue = resourceManager.GetString("white");
							break;
					}
				} else {
					switch (Convert.ToInt32(this.lgStyle2.color)) {
						case (int)DXMEnums.ColorsMono.Black:
							newValue = resourceManager.GetString("black");
							break;
						case (int)DXMEnums.ColorsMono.Gray25:
							newValue = resourceManager.GetString("gray25");
							break;
						case (int)DXMEnums.ColorsMono.Gray50:
							newValue = resourceManager.GetString("gray50");
							break;
						case (int)DXMEnums.ColorsMono.Gray75:
							newValue = resourceManager.GetString("gray75");
							break;
						case (int)DXMEnums.ColorsMono.White:
							newValue = resourceManager.GetString("white");
							break;
					}
				}
				if (item.SubItems.Count == 1) {
					if (lgShow2) {
						item.SubItems.Add(newValue);
					} else {
						item.SubItems.Add("");
					}
				} else {
					if (item.SubItems.Count > 1) {
						if (lgShow2) {
							item.SubItems[1].Text = newValue;
						} else {
							item.SubItems[1].Text = "";
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the identifier of the matching test pattern enum value, not a localized string.
		/// The same enum is used for colour and monochrome cameras, and an unmatched value leaves
		/// the cell empty.
		/// </summary>
		private void UpdatePatternGenerator() {
			ListViewItem item = this.listView.FindItemWithText(resourceManager.GetString("testPattern"));
			if (item != null) {
				string newValue = "";
				switch (Convert.ToInt32(this.patternGenerator)) {
					case (int)DXMEnums.TestPatternsBW.Off:
						newValue = DXMEnums.TestPatternsBW.Off.ToString();
						break;
					case (int)DXMEnums.TestPatternsBW.Bars:
						newValue = DXMEnums.TestPatternsBW.Bars.ToString();
						break;
					case (int)DXMEnums.TestPatternsBW.BarsAndBurst:
						newValue = DXMEnums.TestPatternsBW.BarsAndBurst.ToString();
						break;
					case (int)DXMEnums.TestPatternsBW.Burst:
						newValue = DXMEnums.TestPatternsBW.Burst.ToString();
						break;
				}
				if (item.SubItems.Count == 1) {
					item.SubItems.Add(newValue);
				} else {
					if (item.SubItems.Count > 1) {
						item.SubItems[1].Text = newValue;
					}
				}
			}
		}

		/// <summary>
		/// On initialization, controls are fetched only while the listed references are all null
		/// and a component is set. This skips the fetch when the Component setter has already done
		/// it, so handlers are not subscribed a second time.
		/// </summary>
		private void DxmComponentStateChanged(object sender, ComponentStateEventArgs e){
			if (e.initialized) {
				if (this.deviceNameCtrl == null && this.fumoVersionCtrl == null && 
					this.exposureCtrl == null && this.gainCtrl == null && this.autoLevelCtrl == null && 
					this.gammaIndexCtrl == null && this.contrastCtrl == null && this.brightnessCtrl == null && this.edgeCtrl == null && 
					this.lightSourceCtrl == null && this.rgbCtrl == null &&	this.saturationCtrl == null && 
					this.binningCtrl == null && this.aoiCtrl == null && this.measureWindowCtrl == null && 
					this.lgShow1Ctrl == null && this.lgShow2Ctrl == null && this.lgPosition1Ctrl == null && 
					this.lgPosition2Ctrl == null && this.lgStyle1Ctrl == null && this.lgStyle2Ctrl == null && 
					this.lgSizeCtrl == null && this.patternGeneratorCtrl == null && 
					this.loadSettingsCtrl == null && this.dxmComponent != null) {
					GetControls();
					timer.Start();
				}
			} else {
				// The timer is stopped before the references are cleared, so no tick runs in
				// between against half-cleared state. Subscriptions on the old property objects
				// stay attached, and the handlers' null checks turn them into no-ops.
				timer.Stop();
				this.deviceNameCtrl = null;
				this.fumoVersionCtrl = null;
				this.exposureCtrl = null;
				this.gainCtrl = null;
				this.autoLevelCtrl = null;
				this.gammaIndexCtrl = null;
				this.contrastCtrl = null;
				this.brightnessCtrl = null;
				this.edgeCtrl = null;
				this.lightSourceCtrl = null;
				this.rgbCtrl = null;
				this.saturationCtrl = null;
				this.binningCtrl = null;
				this.aoiCtrl = null;
				this.measureWindowCtrl = null;
				this.lgShow1Ctrl = null;
				this.lgShow2Ctrl = null;
				this.lgPosition1Ctrl = null;
				this.lgPosition2Ctrl = null;
				this.lgStyle1Ctrl = null;
				this.lgStyle2Ctrl = null;
				this.lgSizeCtrl = null;
				this.patternGeneratorCtrl = null;
				this.loadSettingsCtrl = null;
				this.readoutTimeCtrl = null;
			}
		}

		/// <summary>
		/// Steps run in this order because the Update calls need the rows to exist. FillList runs
		/// first, then the property objects are fetched. Each present object is then subscribed,
		/// its value cached and its row drawn once.
		/// </summary>
		private void GetControls() {
			DXMBaseControl baseCamera = dxmComponent.BaseCameraControl;
			if (baseCamera != null) {
				this.FillList();
				this.deviceNameCtrl = baseCamera.DeviceName;
				this.fumoVersionCtrl = baseCamera.FunctionModelVersion;
				this.exposureCtrl = baseCamera.Exposure;
				this.pixelClockCtrl = baseCamera.PixelClock;
				this.gainCtrl = baseCamera.Gain;
				this.autoLevelCtrl = baseCamera.AutomaticLevel;
				this.gammaIndexCtrl = baseCamera.GammaIndex;
				this.contrastCtrl = baseCamera.Contrast;
				this.brightnessCtrl = baseCamera.Brightness;
				this.edgeCtrl = baseCamera.Sharpness;
				this.lightSourceCtrl = baseCamera.LightSource;
				this.rgbCtrl = baseCamera.ColorBalanceRGB;
				this.saturationCtrl = baseCamera.ColorSaturation;
				this.binningCtrl = baseCamera.Binning;
				this.aoiCtrl = baseCamera.ReadoutArea;
				// Measure window 0 is the one shown; LoadProfileClick copies it into window 1
				// after loading.
				this.measureWindowCtrl = baseCamera.MeasureWindow(0);
				this.lgShow1Ctrl = baseCamera.LineGeneratorShow(0);
				this.lgShow2Ctrl = baseCamera.LineGeneratorShow(1);
				this.lgPosition1Ctrl = baseCamera.LineGeneratorPosition(0);
				this.lgPosition2Ctrl = baseCamera.LineGeneratorPosition(1);
				this.lgStyle1Ctrl = baseCamera.LineGeneratorStyle(0);
				this.lgStyle2Ctrl = baseCamera.LineGeneratorStyle(1);
				this.lgSizeCtrl = baseCamera.LineGeneratorSize;
				this.patternGeneratorCtrl = baseCamera.PatternGenerator;
				this.loadSettingsCtrl = baseCamera.LoadSettings;
				this.readoutTimeCtrl = baseCamera.ReadoutTime;
				
				if (this.deviceNameCtrl != null) {
					this.deviceNameCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.DeviceNameChangedEvent);
					this.deviceName = deviceNameCtrl.Current;
				}
				// The version is read once with no subscription, and it must be cached before
				// UpdateSaturation runs further down.
				if (this.fumoVersionCtrl != null) {
					this.fumoVersion = fumoVersionCtrl.Current;
				}
				if (this.pixelClockCtrl != null) {
					this.pixelClock = pixelClockCtrl.Current;
					this.pixelClockCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.PixelClockChangedEvent);
				}
				if (this.readoutTimeCtrl != null) {
					this.readoutTimeCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.ReadoutTimeChangedEvent);
				}
				if (this.exposureCtrl != null) {
					this.exposureCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.ExposureChangedEvent);
					this.exposure = exposureCtrl.Current;
				}
				// The first exposure cell is drawn only when both the pixel clock and the exposure
				// are present, after both have been cached above.
				if (this.pixelClockCtrl != null && this.exposureCtrl != null) {
					UpdateExposure();
				}
				if (this.gainCtrl != null) {
					this.gainCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.GainChangedEvent);
					this.gain = gainCtrl.Current;
					UpdateGain();
				}
				if (this.autoLevelCtrl != null) {
					this.autoLevelCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.AutoLevelChangedEvent);
					this.autoLevel = autoLevelCtrl.Current;
					UpdateAutoLevel();
				}
				if (this.gammaIndexCtrl != null) {
					this.gammaIndexCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.GammaIndexChangedEvent);
					this.gammaIndex = gammaIndexCtrl.Current;
					UpdateGammaIndex();
				}
				if (this.contrastCtrl != null) {
					this.contrastCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.ContrastChangedEvent);
					this.contrast = contrastCtrl.Current;
					UpdateContrast();
				}
				if (this.brightnessCtrl != null) {
					this.brightnessCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.BrightnessChangedEvent);
					this.brightness = brightnessCtrl.Current;
					UpdateBrightness();
				}
				if (this.edgeCtrl != null) {
					this.edgeCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.EdgeChangedEvent);
					this.edge = edgeCtrl.Current;
					UpdateEdge();
				}
				if (this.lightSourceCtrl != null) {
					this.lightSourceCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.LightSourceChangedEvent);
					this.lightSource = lightSourceCtrl.Current;
					UpdateLightSource();
				}
				if (this.rgbCtrl != null) {
					this.rgbCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.RGBChangedEvent);
					this.rgb = rgbCtrl.Current;
					UpdateRGB();
				}
				if (this.saturationCtrl != null) {
					this.saturationCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.SaturationChangedEvent);
					this.saturation = saturationCtrl.Current;
					UpdateSaturation();
				}
				if (this.binningCtrl != null) {
					this.binningCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.BinningChangedEvent);
					this.binning = binningCtrl.Current;
					UpdateBinning();
				}
				if (this.aoiCtrl != null) {
					this.aoiCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.AOIChangedEvent);
					this.aoi = aoiCtrl.Current;
					UpdateAOI();
				}
				if (this.measureWindowCtrl != null) {
					this.measureWindowCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.MeasureWindowChangedEvent);
					this.measureWindow = measureWindowCtrl.Current;
					UpdateMeasureWindow();
				}
				// Line width and the show and position values are cached before each style block,
				// because UpdateReticle1 and UpdateReticle2 read them. Reticle rows are drawn here
				// only when the matching style object exists.
				if (this.lgSizeCtrl != null) {
					this.lgSizeCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.LgSizeChangedEvent);
					this.lgSize = lgSizeCtrl.Current;
				}
				if (this.lgShow1Ctrl != null){
					this.lgShow1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(this.LgShow1ChangedEvent);
					this.lgShow1 = lgShow1Ctrl.Current;
				}
				if (this.lgPosition1Ctrl != null){
					this.lgPosition1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(this.LgPosition1ChangedEvent);
					this.lgPosition1 = lgPosition1Ctrl.Current;
				}
				if (this.lgStyle1Ctrl != null){
					this.lgStyle1Ctrl.PropertyChanged += new KVL_PropertyEventHandler(this.LgStyle1ChangedEvent);
					this.lgStyle1 = lgStyle1Ctrl.Current;
					UpdateReticle1();
				}
				if (this.lgShow2Ctrl != null){
					this.lgShow2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(this.LgShow2ChangedEvent);
					this.lgShow2 = lgShow2Ctrl.Current;
				}
				if (this.lgPosition2Ctrl != null){
					this.lgPosition2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(this.LgPosition2ChangedEvent);
					this.lgPosition2 = lgPosition2Ctrl.Current;
				}
				if (this.lgStyle2Ctrl != null){
					this.lgStyle2Ctrl.PropertyChanged += new KVL_PropertyEventHandler(this.LgStyle2ChangedEvent);
					this.lgStyle2 = lgStyle2Ctrl.Current;
					UpdateReticle2();
				}
				if (this.patternGeneratorCtrl != null) {
					this.patternGeneratorCtrl.PropertyChanged += new KVL_PropertyEventHandler(this.PatternGeneratorChangedEvent);
					this.patternGenerator = patternGeneratorCtrl.Current;
					UpdatePatternGenerator();
				}
			}
		}

		/// <summary>
		/// Redraws every value cell from the cached fields each second. UpdateMeasureWindowMode
		/// runs after UpdateMeasureWindow and re-reads both areas, so the position and size rows of
		/// this tick show the cache as it was before that re-read. Only gain and mode check their
		/// property objects, so the other cells depend on the timer running only while the controls
		/// are set.
		/// </summary>
		private void timerTick(object sender, EventArgs e) {
			this.UpdateExposure();
			this.UpdateGain();
			this.UpdateAutoLevel();
			this.UpdateGammaIndex();
			this.UpdateContrast();
			this.UpdateBrightness();
			this.UpdateEdge();
			this.UpdateLightSource();
			this.UpdateRGB();
			this.UpdateSaturation();
			this.UpdateBinning();
			this.UpdateAOI();
			this.UpdateMeasureWindow();
			this.UpdateMeasureWindowMode();
			this.UpdateReticle1();
			this.UpdateReticle2();
			this.UpdatePatternGenerator();
		}

		private void SaveProfileClick(object sender, EventArgs e) {
			// With no property list set, the click does nothing. After a successful save, later
			// dialogs open in the folder of the chosen file.
			if (this.profilePropList != null) {
				saveFileDialog1.InitialDirectory = initialFileDir;
				if (DialogResult.OK == saveFileDialog1.ShowDialog()) {
					this.dxmComponent.BaseCameraControl.SaveProfile(this.profilePropList, saveFileDialog1.FileName);
					initialFileDir = System.IO.Path.GetDirectoryName(saveFileDialog1.FileName);
				}
			}
		}

		private void LoadProfileClick(object sender, EventArgs e) {
			// Loading does not need the property list; the whole profile file is passed to
			// LoadProfile.
			openFileDialog1.InitialDirectory = initialFileDir;
			if (DialogResult.OK == openFileDialog1.ShowDialog()) {
				this.dxmComponent.BaseCameraControl.LoadProfile(openFileDialog1.FileName);
				initialFileDir = System.IO.Path.GetDirectoryName(openFileDialog1.FileName);
				// After loading, measure window 1 is set to the area now held by window 0, so the
				// two match. The list picks up the loaded values through the change events and the
				// next tick.
				this.dxmComponent.BaseCameraControl.MeasureWindow(1).Current = this.dxmComponent.BaseCameraControl.MeasureWindow(0).Current;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The timer was created with the components container, so disposing the container
			// disposes the timer and stops its ticks.
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Persistency));
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.buttonLoadProfile = new System.Windows.Forms.Button();
			this.buttonSaveProfile = new System.Windows.Forms.Button();
			this.listView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.AccessibleDescription = null;
			this.groupBox.AccessibleName = null;
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.BackgroundImage = null;
			this.groupBox.Controls.Add(this.buttonLoadProfile);
			this.groupBox.Controls.Add(this.buttonSaveProfile);
			this.groupBox.Controls.Add(this.listView);
			this.groupBox.Font = null;
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// buttonLoadProfile
			// 
			this.buttonLoadProfile.AccessibleDescription = null;
			this.buttonLoadProfile.AccessibleName = null;
			resources.ApplyResources(this.buttonLoadProfile, "buttonLoadProfile");
			this.buttonLoadProfile.BackgroundImage = null;
			this.buttonLoadProfile.Font = null;
			this.buttonLoadProfile.Name = "buttonLoadProfile";
			this.buttonLoadProfile.UseVisualStyleBackColor = true;
			this.buttonLoadProfile.Click += new System.EventHandler(this.LoadProfileClick);
			// 
			// buttonSaveProfile
			// 
			this.buttonSaveProfile.AccessibleDescription = null;
			this.buttonSaveProfile.AccessibleName = null;
			resources.ApplyResources(this.buttonSaveProfile, "buttonSaveProfile");
			this.buttonSaveProfile.BackgroundImage = null;
			this.buttonSaveProfile.Font = null;
			this.buttonSaveProfile.Name = "buttonSaveProfile";
			this.buttonSaveProfile.UseVisualStyleBackColor = true;
			this.buttonSaveProfile.Click += new System.EventHandler(this.SaveProfileClick);
			// 
			// listView
			// 
			this.listView.AccessibleDescription = null;
			this.listView.AccessibleName = null;
			resources.ApplyResources(this.listView, "listView");
			this.listView.BackgroundImage = null;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.listView.Font = null;
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView.Name = "listView";
			this.listView.Scrollable = false;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timerTick);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "dxm";
			this.openFileDialog1.FileName = "*.dxm";
			resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
			this.openFileDialog1.RestoreDirectory = true;
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "dxm";
			resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
			this.saveFileDialog1.RestoreDirectory = true;
			// 
			// Persistency
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackgroundImage = null;
			this.Controls.Add(this.groupBox);
			this.Font = null;
			this.Name = "Persistency";
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
	}
}
