/*
 * Runs a Windows Forms window that opens one camera and shows every settings panel as its own tab.
 * The constructor wires each panel to one of three shared components: the camera panels go to
 * Camera, the acquisition panels to Acquire and the preview panel to Preview. It then sets
 * Camera.Profile, which opens the camera, and hands the camera's filter to Acquire. Closing the
 * form clears the profile, which closes the camera again. The tests reach the panels and
 * components through the public readonly fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using de.belderio.KCC;
using de.belderio.VideoLibrary.Acquire.Controls;
using de.belderio.VideoLibrary.Preview.Controls;
using de.belderio.VideoLibrary.Source.DXM.Controls;
using Panels = de.belderio.VideoLibrary.Source.DXM.Controls;

namespace DXMDemo
{
	/// <summary>
	/// The host's part: one tab per panel, all handed the same camera component, which opens the
	/// camera of the profile given on the command line and closes it with the form.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Used when no command-line argument is given. The tests also reopen the camera with this
		/// profile after closing it.
		/// </summary>
		public const string DefaultProfile = "FG=MVG;CAM=DX40-285CL";

		/// <summary>
		/// Readonly, so every camera panel below shares this one instance for the whole life of the
		/// form.
		/// </summary>
		public readonly DXMComponent Camera = new DXMComponent();
		public readonly AcquireComponent Acquire = new AcquireComponent();
		public readonly PreviewComponent Preview = new PreviewComponent();
		public readonly TabControl Tabs = new TabControl();

		/// <summary>
		/// The panels are created here but are not shown until AddTab places them. Each panel acts
		/// on the component assigned to it in the constructor.
		/// </summary>
		public readonly Panels.Exposure.Exposure Exposure = new Panels.Exposure.Exposure();
		public readonly Panels.Exposure.ExposureTime ExposureTime = new Panels.Exposure.ExposureTime();
		public readonly Panels.Exposure.ExposureBaseCounter ExposureBaseCounter = new Panels.Exposure.ExposureBaseCounter();
		public readonly Panels.Exposure.ExposureLinearPlusReadoutTime ExposureLinear = new Panels.Exposure.ExposureLinearPlusReadoutTime();
		public readonly Panels.Enhancement.Enhancement Enhancement = new Panels.Enhancement.Enhancement();
		public readonly Panels.Gamma.GammaIndex Gamma = new Panels.Gamma.GammaIndex();
		public readonly Panels.Color.ColorTypeOfLightSource LightSource = new Panels.Color.ColorTypeOfLightSource();
		public readonly Panels.LineGenerator.Reticles Reticles = new Panels.LineGenerator.Reticles();
		public readonly Panels.LineGenerator.Reticles2 Reticles2 = new Panels.LineGenerator.Reticles2();
		public readonly Panels.MeasureWindow.MeasureWindow MeasureWindow = new Panels.MeasureWindow.MeasureWindow();
		public readonly Panels.Measurement.Measurement Measurement = new Panels.Measurement.Measurement();
		public readonly Panels.Diagnostics.Diagnostics Diagnostics = new Panels.Diagnostics.Diagnostics();
		public readonly Panels.Diagnostics.Persistency Persistency = new Panels.Diagnostics.Persistency();
		public readonly Panels.Acquire.AcquireStandard AcquireStandard = new Panels.Acquire.AcquireStandard();
		public readonly Panels.Acquire.AcquireSave AcquireSave = new Panels.Acquire.AcquireSave();
		public readonly Panels.Acquire.AcquireFormat AcquireFormat = new Panels.Acquire.AcquireFormat();
		public readonly Panels.Preview.PreviewFormat PreviewFormat = new Panels.Preview.PreviewFormat();

		public MainForm(string profile)
		{
			Text = "DXM camera: " + profile;
			ClientSize = new System.Drawing.Size(320, 600);
			Tabs.Dock = DockStyle.Fill;
			Tabs.Multiline = true;
			Controls.Add(Tabs);

			// Every panel gets its component before Camera.Profile is set, so the camera opens
			// with all panels already pointing at it.
			Exposure.Component = Camera;
			ExposureTime.Component = Camera;
			ExposureBaseCounter.Component = Camera;
			ExposureLinear.Component = Camera;
			Enhancement.Component = Camera;
			Gamma.Component = Camera;
			LightSource.Component = Camera;
			Reticles.Component = Camera;
			Reticles2.Component = Camera;
			MeasureWindow.Component = Camera;
			Measurement.Component = Camera;
			Diagnostics.Component = Camera;
			Persistency.Component = Camera;
			AcquireStandard.Component = Acquire;
			AcquireSave.Component = Acquire;
			AcquireFormat.Component = Acquire;
			PreviewFormat.Component = Preview;

			// Measurement appends to measurements.txt in this folder under the user's application
			// data. CreateDirectory does nothing when the folder already exists.
			string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DXMDemo");
			Directory.CreateDirectory(dataFolder);
			Measurement.ApplicationName = "DXMDemo";
			Measurement.AppParams = new AppParams { measurementStorageFolder = dataFolder, measurementStorageName = "measurements.txt" };
			// The setting names the Persistency panel uses for profile files. The tests pass this
			// list to SaveProfile and get Gain back after LoadProfile.
			Persistency.ProfilePropList = new List<string> { "Exposure", "ExposureMode", "Gain", "AGC", "AET", "Automatic Level",
				"GammaIndex", "Contrast", "Brightness", "Sharpness", "LightSource", "ColorBalanceRGB", "ColorSaturation", "Binning",
				"MeasureWindow0", "ShowMeasureFrame", "LGShow0", "LGShow1", "LGPosition0", "LGPosition1", "LGStyle0", "LGStyle1",
				"LGSize", "PatternGenerator" };

			// The tab order follows these calls, and each panel goes into its own scrollable page.
			AddTab("Exposure", Exposure);
			AddTab("Exposure LUT", ExposureTime);
			AddTab("Base+Counter", ExposureBaseCounter);
			AddTab("Linear", ExposureLinear);
			AddTab("Enhancement", Enhancement);
			AddTab("Gamma", Gamma);
			AddTab("Light source", LightSource);
			AddTab("Reticles", Reticles);
			AddTab("Reticles 2", Reticles2);
			AddTab("Measure window", MeasureWindow);
			AddTab("Measurement", Measurement);
			AddTab("Diagnostics", Diagnostics);
			AddTab("Persistency", Persistency);
			AddTab("Acquire", AcquireStandard);
			AddTab("Save", AcquireSave);
			AddTab("Format", AcquireFormat);
			AddTab("Preview", PreviewFormat);

			// This opens the camera. A refused profile throws from this line in the constructor,
			// before Application.Run is reached.
			Camera.Profile = profile;
			// These handlers are registered only after the profile is set, so the camera is
			// already open when they are added.
			MeasureWindow.AddMeasureValuesHandler();
			Diagnostics.AddMeasureValuesHandler();
			// Camera.Filter is read after opening, so Acquire gets the filter of the camera that
			// was just opened.
			Acquire.VideoSource = Camera.Filter;
		}

		/// <summary>
		/// Puts the panel 3 pixels in from the corner of a new page. AutoScroll lets the page
		/// scroll when a panel is larger than the 320-pixel-wide client area.
		/// </summary>
		private void AddTab(string title, Control panel)
		{
			TabPage page = new TabPage(title);
			page.AutoScroll = true;
			panel.Location = new System.Drawing.Point(3, 3);
			page.Controls.Add(panel);
			Tabs.TabPages.Add(page);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Clearing the profile closes the camera and stops its frames before the form's base
			// handling runs.
			Camera.Profile = null;
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Windows Forms needs the single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			// The first argument, if there is one, is the profile; any further arguments are
			// ignored.
			Application.Run(new MainForm(args.Length > 0 ? args[0] : DefaultProfile));
		}
	}
}
