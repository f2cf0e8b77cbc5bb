using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls.General;
using de.belderio.VideoLibrary.Source.DXM;
using DXMDemo;
using Xunit;

// All tests share the simulated camera of one profile, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DXMControls.Tests
{
	/// <summary>The example's window on the simulated camera; the panels are driven through their own controls.</summary>
	public sealed class Window : IDisposable
	{
		public readonly MainForm Form;

		public Window(string profile = MainForm.DefaultProfile)
		{
			Form = new MainForm(profile);
			Form.Show();
			Pump(200);
		}

		public IDXMDevice2 Device
		{
			get { return DeviceOf(Form.Camera); }
		}

		/// <summary>The simulated camera behind an opened component.</summary>
		public static IDXMDevice2 DeviceOf(de.belderio.VideoLibrary.Source.DXM.Controls.DXMComponent component)
		{
			object device;
			((DXMFilter)component.Filter).FindObject("Camera", out device);
			return (IDXMDevice2)device;
		}

		public static T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>Shows the panel's tab, then clicks the button as a user does.</summary>
		public void Click(Control panel, string button)
		{
			Form.Tabs.SelectedTab = (TabPage)panel.Parent;
			Pump(50);
			Get<Button>(panel, button).PerformClick();
		}

		public static void Pump(int milliseconds)
		{
			Wait(() => false, milliseconds);
		}

		public static bool Wait(Func<bool> condition, int milliseconds = 4000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				if (DateTime.Now > end)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
		}
	}

	public class ExposurePanelTests
	{
		[Fact]
		public void ExposurePanelWritesGainAutomaticsAndTypedTime()
		{
			using (Window w = new Window())
			{
				object gainPanel = Window.Get<object>(w.Form.Exposure, "exposureGainControl");
				object autoPanel = Window.Get<object>(w.Form.Exposure, "exposureAutomaticControl");
				object timePanel = Window.Get<object>(w.Form.Exposure, "exposureTimeInteractiveControl");
				Window.Get<TrackBarWithLabel>(gainPanel, "trackBarWithLabel_Gain").trackBar.Value = 200;
				Assert.Equal(200, (int)w.Device.Gain);
				Window.Get<TextBox>(timePanel, "textBoxTime").Text = "20 ms";
				Window.Get<Button>(timePanel, "buttonSetTime").PerformClick();
				Assert.Equal(0.020, w.Form.Camera.BaseCameraControl.DxmLinearExposureTime.Current, 4);

				Window.Get<CheckBox>(autoPanel, "checkBox_AGC").Checked = true;
				Assert.Equal(1, w.Device.AGC);
				Window.Get<CheckBox>(autoPanel, "checkBox_AGC").Checked = false;
			}
		}

		[Fact]
		public void WithAetTheTimeFollowsTheCamera()
		{
			using (Window w = new Window())
			{
				object autoPanel = Window.Get<object>(w.Form.Exposure, "exposureAutomaticControl");
				TextBox time = Window.Get<TextBox>(Window.Get<object>(w.Form.Exposure, "exposureTimeInteractiveControl"), "textBoxTime");
				string start = time.Text;
				Window.Get<TrackBarWithLabel>(autoPanel, "trackBarWithLabel_Level").trackBar.Value = 250;
				Window.Get<CheckBox>(autoPanel, "checkBox_AET").Checked = true;

				Assert.True(Window.Wait(() => time.Text != start));
				Window.Get<CheckBox>(autoPanel, "checkBox_AET").Checked = false;
				Assert.Equal(250, w.Device.AutomaticLevel);
			}
		}

		[Fact]
		public void TypedTimeWithDecimalsAndUnparseableTextAreHandled()
		{
			using (Window w = new Window())
			{
				object timePanel = Window.Get<object>(w.Form.Exposure, "exposureTimeInteractiveControl");
				TextBox text = Window.Get<TextBox>(timePanel, "textBoxTime");
				text.Text = "37.5 ms";
				Window.Get<Button>(timePanel, "buttonSetTime").PerformClick();
				KExposureTime set = w.Device.Exposure;

				text.Text = "abc";
				Window.Get<Button>(timePanel, "buttonSetTime").PerformClick();

				Assert.Equal(0.0375, w.Form.Camera.BaseCameraControl.DxmLinearExposureTime.Current, 4);
				Assert.Equal(set, w.Device.Exposure);
			}
		}

		[Fact]
		public void AlternativeExposurePanelsSetTheExposureTheirOwnWay()
		{
			using (Window w = new Window())
			{
				var linear = w.Form.Camera.BaseCameraControl.DxmLinearExposureTime;
				double start = linear.Current;
				w.Form.ExposureTime.trackBarWithLabel_Time.trackBar.Value = 100;
				Assert.NotEqual(start, linear.Current, 6);

				Window.Get<TrackBarWithLabel>(w.Form.ExposureBaseCounter, "trackBarWithLabel_Counter").trackBar.Value = 77;
				Assert.Equal(77U, w.Device.Exposure.exCounter);

				Window.Get<TrackBarWithLabel>(w.Form.ExposureLinear, "trackBarWithLabelCounter").trackBar.Value = 1500;
				Assert.Equal(0.015, linear.Current, 5);
			}
		}

		[Fact]
		public void EnhancementGammaAndLightSourceWriteTheCamera()
		{
			using (Window w = new Window())
			{
				Window.Get<TrackBarWithLabel>(w.Form.Enhancement, "trackBarWithLabel_Contrast").trackBar.Value = 40;
				Window.Get<TrackBarWithLabel>(w.Form.Enhancement, "trackBarWithLabel_Brightness").trackBar.Value = 100;
				Window.Get<TrackBarWithLabel>(w.Form.Enhancement, "trackBarWithLabel_Edges").trackBar.Value = 2;
				Window.Get<TrackBarWithLabel>(w.Form.Gamma, "trackBarWithLabel_GammaIndex").trackBar.Value = 3;
				ComboBox light = Window.Get<ComboBox>(w.Form.LightSource, "comboBox");
				light.SelectedIndex = 1;

				Assert.Equal(40, w.Device.Contrast);
				Assert.Equal(100, w.Device.Brightness);
				Assert.Equal(2, w.Device.Sharpness);
				Assert.NotEqual(0, w.Device.GammaIndex);
				Assert.Equal(4, light.Items.Count);
				Assert.Equal(light.SelectedIndex, (int)w.Device.LightSource);
			}
		}
	}
}
