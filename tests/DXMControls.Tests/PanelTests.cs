/*
 * Drives the example's main window against a simulated camera and checks, through the panels' own
 * private controls, that user input reaches the device and that device changes come back to the
 * panels. Window opens the form for a profile and gives it time to settle. It also offers
 * reflection helpers that reach a panel's private fields. Each test builds its own Window in a
 * using block, so the form is always closed and disposed, even when an assertion fails. Wait and
 * Pump keep the message loop running while they poll, and OnCameraThread runs a change on a second
 * thread the way a camera refresh does.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls.General;
using de.belderio.VideoLibrary.Source.DXM;
using de.belderio.VideoLibrary.Source.DXM.Controls.Exposure;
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
			// Processes messages for 200 ms after Show, so the opened camera and its panels have
			// finished starting before any test reads or writes them.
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
			// GetField returns null for a missing or misspelt name, and GetValue then throws
			// NullReferenceException; a wrong T fails the cast. Private fields declared only on a
			// base class are not found by this lookup.
			return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>Shows the panel's tab, then clicks the button as a user does.</summary>
		public void Click(Control panel, string button)
		{
			// The panel must sit directly on a TabPage or this cast throws. PerformClick raises
			// Click only for a button that can be selected, so its tab is shown and given 50 ms
			// first.
			Form.Tabs.SelectedTab = (TabPage)panel.Parent;
			Pump(50);
			Get<Button>(panel, button).PerformClick();
		}

		public static void Pump(int milliseconds)
		{
			// The condition is never true, so this always runs the full time and returns false.
			Wait(() => false, milliseconds);
		}

		public static bool Wait(Func<bool> condition, int milliseconds = 4000)
		{
			// The condition is tested before the clock, so one that is already true returns true
			// at once without pumping. Otherwise it polls about every 10 ms, which is roughly 400
			// rounds for the default 4000 ms.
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
				// Setting Value raises the track bar's change event, and the next line's assertion
				// relies on the device write happening before this returns, with no pumping.
				Window.Get<TrackBarWithLabel>(gainPanel, "trackBarWithLabel_Gain").trackBar.Value = 200;
				Assert.Equal(200, (int)w.Device.Gain);
				Window.Get<TextBox>(timePanel, "textBoxTime").Text = "20 ms";
				Window.Get<Button>(timePanel, "buttonSetTime").PerformClick();
				// "20 ms" must arrive as 0.020 seconds; both values are rounded to 4 decimals
				// before they are compared.
				Assert.Equal(0.020, w.Form.Camera.BaseCameraControl.DxmLinearExposureTime.Current, 4);

				Window.Get<CheckBox>(autoPanel, "checkBox_AGC").Checked = true;
				Assert.Equal(1, w.Device.AGC);
				// Switching AGC off again leaves the shared simulated camera without automatic
				// gain for the tests that follow.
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
				// The text is captured before AET is switched on, so the Wait below succeeds on
				// any change the camera pushes back, within 4 s of pumping.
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
				// 37.5 ms must be kept with its decimal part, as 0.0375 s.
				text.Text = "37.5 ms";
				Window.Get<Button>(timePanel, "buttonSetTime").PerformClick();
				KExposureTime set = w.Device.Exposure;

				// Each of these must be refused. The two assertions below show that neither the
				// linear time nor the device exposure moved from the 37.5 ms setting.
				foreach (string typed in new[] { "abc", ". ms", "1.2.3 ms" })
				{
					text.Text = typed;
					Window.Get<Button>(timePanel, "buttonSetTime").PerformClick();
				}

				Assert.Equal(0.0375, w.Form.Camera.BaseCameraControl.DxmLinearExposureTime.Current, 4);
				Assert.Equal(set, w.Device.Exposure);

				// With the camera closed a typed time changes nothing.
				w.Form.Camera.Profile = null;
				// This passes only if the click throws nothing once the profile is null.
				text.Text = "5 ms";
				Window.Get<Button>(timePanel, "buttonSetTime").PerformClick();
			}
		}

		[Theory]
		[InlineData("2 s", 2.0)]
		[InlineData("300 s", 300.0)]
		public void PanelsWriteNoCameraExposureBackToIt(string typed, double seconds)
		{
			using (Window w = new Window())
			{
				// Opening leaves the camera's 10 ms; a long typed time is not capped by another panel.
				Assert.Equal(0.010, w.Form.Camera.BaseCameraControl.DxmLinearExposureTime.Current, 6);
				object timePanel = Window.Get<object>(w.Form.Exposure, "exposureTimeInteractiveControl");
				Window.Get<TextBox>(timePanel, "textBoxTime").Text = typed;
				Window.Get<Button>(timePanel, "buttonSetTime").PerformClick();

				// Both 2 s and 300 s must come back unchanged to 4 decimals.
				Assert.Equal(seconds, w.Form.Camera.BaseCameraControl.DxmLinearExposureTime.Current, 4);
			}
		}

		[Fact]
		public void BaseCounterPanelOffersEveryBaseAndWritesOnlyWhatTheUserPicks()
		{
			using (Window w = new Window())
			{
				ExposureBaseCounter panel = w.Form.ExposureBaseCounter;
				ComboBox bases = Window.Get<ComboBox>(panel, "comboBox_Base");
				// With FRS selected, list index 7 must reach the device as exposure base 7.
				Window.Get<RadioButton>(panel, "radioButtonFrs").Checked = true;
				bases.SelectedIndex = 7;
				Assert.Equal(7, w.Device.Exposure.exBase);

				// Another panel sets base and counter at once; this panel writes nothing in between.
				var exposure = w.Form.Camera.BaseCameraControl.Exposure;
				var seen = new System.Collections.Generic.List<KExposureTime>();
				// Records every exposure value raised while the linear time is set. Assert.All
				// requires each one to equal the final value, so no intermediate base/counter pair
				// may appear; an empty list also passes.
				exposure.PropertyChanged += delegate { seen.Add(exposure.Current); };
				w.Form.Camera.BaseCameraControl.DxmLinearExposureTime.Current = 0.0375;
				Assert.All(seen, e => Assert.Equal(exposure.Current, e));

				// Without a pixel clock property, base 0 keeps the last known clock.
				typeof(ExposureBaseCounter).GetField("pixelClockCtrl", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, null);
				bases.SelectedIndex = 0;
				Assert.Equal(0, w.Device.Exposure.exBase);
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
				// A track bar value of 100 must move the linear time, compared to 6 decimals.
				Assert.NotEqual(start, linear.Current, 6);

				Window.Get<TrackBarWithLabel>(w.Form.ExposureBaseCounter, "trackBarWithLabel_Counter").trackBar.Value = 77;
				// The counter is unsigned on the device, hence 77U.
				Assert.Equal(77U, w.Device.Exposure.exCounter);

				Window.Get<TrackBarWithLabel>(w.Form.ExposureLinear, "trackBarWithLabelCounter").trackBar.Value = 1500;
				// On this panel, 1500 on the counter track bar must give 0.015 s.
				Assert.Equal(0.015, linear.Current, 5);
			}
		}

		/// <summary>Runs the change on another thread, as the camera's refresh does, while the window keeps pumping.</summary>
		private static Exception OnCameraThread(Action change)
		{
			// Any exception from the change is handed back instead of being lost on the other
			// thread; a null return means the change ran cleanly.
			Exception error = null;
			Thread camera = new Thread(() =>
			{
				try { change(); }
				catch (Exception e) { error = e; }
			});
			camera.Start();
			// The UI thread keeps processing messages while it waits, so updates the change sends
			// to the window can run. The assertion fails if the thread is still alive after 4 s.
			Assert.True(Window.Wait(() => !camera.IsAlive));
			return error;
		}

		[Fact]
		public void LinearPanelFollowsCameraEventsFromAnotherThread()
		{
			using (Window w = new Window())
			{
				// The linear panel's tab is shown and pumped first, so its controls exist when the
				// camera events arrive.
				w.Form.Tabs.SelectedTab = (TabPage)w.Form.ExposureLinear.Parent;
				Window.Pump(50);
				var bc = w.Form.Camera.BaseCameraControl;
				var touchedFrom = new System.Collections.Generic.List<int>();
				// Each handler records the thread it ran on, so the test can see where the panel
				// updated its controls.
				EventHandler touched = delegate { touchedFrom.Add(Thread.CurrentThread.ManagedThreadId); };
				Window.Get<RadioButton>(w.Form.ExposureLinear, "radioButtonFreeRunS").CheckedChanged += touched;
				Window.Get<TextBox>(w.Form.ExposureLinear, "textBoxPixelClock").TextChanged += touched;
				Window.Get<TextBox>(w.Form.ExposureLinear, "textBoxReadoutTime").TextChanged += touched;
				Assert.Null(OnCameraThread(() =>
				{
					// Each of the three changes must touch exactly one watched control: the mode
					// radio button, the pixel clock text and the readout time text.
					bc.ExposureMode.Current = (byte)de.belderio.VideoLibrary.Source.DXM.Controls.DXMEnums.ExpMode.FreeRunningSequential;
					bc.PixelClock.Current = bc.PixelClock.Current / 2;
					bc.ReadoutTime.Current = bc.ReadoutTime.Current * 3;
				}));
				Assert.True(Window.Get<RadioButton>(w.Form.ExposureLinear, "radioButtonFreeRunS").Checked);
				// Three touches, all on the test's own thread, show that the panel moved the
				// camera-thread events onto the window's thread.
				Assert.Equal(3, touchedFrom.Count);
				Assert.All(touchedFrom, id => Assert.Equal(Thread.CurrentThread.ManagedThreadId, id));
			}
		}

		[Fact]
		public void PanelsLetGoOfTheCameraWhenDetachedOrDisposed()
		{
			using (Window w = new Window())
			{
				object gainPanel = Window.Get<object>(w.Form.Exposure, "exposureGainControl");
				object autoPanel = Window.Get<object>(w.Form.Exposure, "exposureAutomaticControl");
				// Detaches the combined exposure panel from the camera and disposes the time panel
				// after its tab has been shown.
				w.Form.Exposure.Component = null;
				w.Form.Tabs.SelectedTab = (TabPage)w.Form.ExposureTime.Parent;
				Window.Pump(50);
				w.Form.ExposureTime.Dispose();
				ushort gain = w.Device.Gain;

				// gain + 7 is an int here and the track bar takes it as is. The assertions show
				// that neither the detached gain panel nor the detached AGC box writes to the
				// device.
				Window.Get<TrackBarWithLabel>(gainPanel, "trackBarWithLabel_Gain").trackBar.Value = gain + 7;
				Window.Get<CheckBox>(autoPanel, "checkBox_AGC").Checked = true;
				Assert.Equal(gain, w.Device.Gain);
				Assert.Equal(0, w.Device.AGC);
				// A camera change after the time panel is disposed must not throw on the camera
				// thread.
				Assert.Null(OnCameraThread(() => w.Form.Camera.BaseCameraControl.DxmLinearExposureTime.Current = 0.0375));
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
				// The light source box lists four entries, and the selected index must equal the
				// device's light source value.
				Assert.Equal(4, light.Items.Count);
				Assert.Equal(light.SelectedIndex, (int)w.Device.LightSource);
			}
		}
	}
}
