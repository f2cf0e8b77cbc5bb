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
		public const string DefaultProfile = "FG=MVG;CAM=DX40-285CL";

		public readonly DXMComponent Camera = new DXMComponent();
		public readonly AcquireComponent Acquire = new AcquireComponent();
		public readonly PreviewComponent Preview = new PreviewComponent();
		public readonly TabControl Tabs = new TabControl();

		public readonly Panels.Exposure.Exposure Exposure = new Panels.Exposure.Exposure();
		public readonly Panels.Exposure.ExposureTime ExposureTime = new Panels.Exposure.ExposureTime();
		public readonly Panels.Exposure.ExposureBaseCounter ExposureBaseCounter = new Panels.Exposure.ExposureBaseCounter();
		public readonly Panels.Exposure.ExposureLinearPlusReadoutTime ExposureLinear = new Panels.Exposure.ExposureLinearPlusReadoutTime();
		public readonly Panels.Enhancement.Enhancement Enhancement = new Panels.Enhancement.Enhancement();
		public readonly Panels.Gamma.GammaIndex Gamma = new Panels.Gamma.GammaIndex();
		public readonly Panels.Color.ColorTypeOfLightSource LightSource = new Panels.Color.ColorTypeOfLightSource();

		public MainForm(string profile)
		{
			Text = "DXM camera: " + profile;
			ClientSize = new System.Drawing.Size(300, 560);
			Tabs.Dock = DockStyle.Fill;
			Tabs.Multiline = true;
			Controls.Add(Tabs);

			Exposure.Component = Camera;
			ExposureTime.Component = Camera;
			ExposureBaseCounter.Component = Camera;
			ExposureLinear.Component = Camera;
			Enhancement.Component = Camera;
			Gamma.Component = Camera;
			LightSource.Component = Camera;

			AddTab("Exposure", Exposure);
			AddTab("Exposure LUT", ExposureTime);
			AddTab("Base+Counter", ExposureBaseCounter);
			AddTab("Linear", ExposureLinear);
			AddTab("Enhancement", Enhancement);
			AddTab("Gamma", Gamma);
			AddTab("Light source", LightSource);

			Camera.Profile = profile;
		}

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
			Camera.Profile = null;
			base.OnFormClosed(e);
		}

		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm(args.Length > 0 ? args[0] : DefaultProfile));
		}
	}
}
