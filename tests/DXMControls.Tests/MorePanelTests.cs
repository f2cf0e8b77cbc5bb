/*
 * Drives the settings panels the way a user would. The tests find private controls of the demo
 * form's panels by name, set their Checked, Value, Text or SelectedIndex, or click buttons, and
 * then compare what reached the simulated camera device. Some tests build panels directly on a
 * Camera fixture, to check how a panel attaches to a camera that is already set up, one that lacks
 * controls, or one that is closed. The measurement tests use the calibration list and the
 * measurement file shared with the demo form, and remove their entries afterwards. The acquire
 * tests snap frames and check bitmap sizes against the camera image size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using de.belderio.KCC;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Preview;
using de.belderio.VideoLibrary.Source.DXM.Controls;
using de.belderio.VideoLibrary.Source.DXM.Controls.Color;
using de.belderio.VideoLibrary.Source.DXM.Controls.Diagnostics;
using de.belderio.VideoLibrary.Source.DXM.Controls.LineGenerator;
using de.belderio.VideoLibrary.Source.DXM.Controls.Measurement;
using DXMDemo;
using Xunit;
using MeasureWindowPanel = de.belderio.VideoLibrary.Source.DXM.Controls.MeasureWindow.MeasureWindow;

namespace DXMControls.Tests
{
	public class MeasurementPanelTests
	{
		[Fact]
		public void ReticlesAndMeasureWindowWriteTheLineGeneratorAndWindows()
		{
			using (Window w = new Window())
			{
				Window.Get<CheckBox>(w.Form.Reticles, "checkBoxShow").Checked = true;
				Window.Get<RadioButton>(w.Form.Reticles, "radioButtonDashed").Checked = true;
				Window.Get<RadioButton>(w.Form.Reticles, "radioButtonThin").Checked = true;
				Window.Get<RadioButton>(w.Form.Reticles, "radioButtonThick").Checked = true;
				Window.Get<CheckBox>(w.Form.MeasureWindow, "checkBoxShow").Checked = true;
				Window.Get<RadioButton>(w.Form.MeasureWindow, "radioButtonIntegral").Checked = true;
				KArea area = w.Device.ReadoutArea;

				Assert.Equal(1, w.Device.get_LGShow(0));
				Assert.Equal(0, w.Device.get_LGShow(1));
				Assert.NotEqual(0, w.Device.get_LGStyle(0).style);
				// The line width is shared, so Reticles2 also shows it as thick.
				Assert.True(Window.Get<RadioButton>(w.Form.Reticles2, "radioButtonThick").Checked);
				Assert.NotEqual(0, w.Device.LGSize.width);
				Assert.Equal(1, w.Device.ShowMeasureFrame);
				// In integral mode window 0 spans the full readout width, and window 1 is kept
				// equal to window 0.
				Assert.Equal(area.end.x - area.start.x, w.Device.get_MeasureWindow(0).end.x - w.Device.get_MeasureWindow(0).start.x);
				Assert.Equal(w.Device.get_MeasureWindow(0), w.Device.get_MeasureWindow(1));
			}
		}

		[Fact]
		public void Reticles2MovesAndStylesTheChosenLine()
		{
			using (Window w = new Window())
			{
				// Selecting the second reticle makes the show box and the position slider act on
				// line index 1.
				Window.Get<RadioButton>(w.Form.Reticles2, "radioButtonRet2").Checked = true;
				Window.Get<CheckBox>(w.Form.Reticles2, "checkBoxShow").Checked = true;
				Window.Get<RadioButton>(w.Form.Reticles2, "radioButtonThin").Checked = true;
				Window.Get<RadioButton>(w.Form.Reticles2, "radioButtonThick").Checked = true;
				TrackBar x = Window.Get<TrackBar>(w.Form.Reticles2, "trackBarPosX");
				x.Value = x.Minimum + 10;

				Assert.Equal(1, w.Device.get_LGShow(1));
				Assert.Equal(1, w.Device.LGSize.width);
				Assert.Equal(x.Value, w.Device.get_LGPosition(1).x);
			}
		}

		[Fact]
		public void ReticlePanelsKeepTheCameraLineWidthTheyShowAsThick()
		{
			using (Camera camera = new Camera())
			{
				// The width is set on the camera before either panel attaches. Both panels must
				// show it as thick and must not overwrite the 3.
				camera.Control.LineGeneratorSize.Current = new KSizeLG { width = 3 };
				using (Reticles2 reticles2 = new Reticles2 { Component = camera.Component })
				using (Reticles reticles = new Reticles { Component = camera.Component })
				{
					Assert.True(Window.Get<RadioButton>(reticles2, "radioButtonThick").Checked);
					Assert.Equal(3, camera.Device.LGSize.width);
				}
			}
		}

		[Fact]
		public void PanelsSetUpOnACameraLackingSomeControls()
		{
			using (Camera camera = new Camera())
			{
				// Clearing entry 1 of the show array and entry 0 of the measure-window array makes
				// the control lack those properties.
				Window.Get<Array>(camera.Control, "m_lgShow").SetValue(null, 1);
				Window.Get<Array>(camera.Control, "m_measureWindow").SetValue(null, 0);
				camera.Control.LineGeneratorShow(0).Current = true;
				KArea area = camera.Control.ReadoutArea.Current;
				using (Reticles2 reticles2 = new Reticles2 { Component = camera.Component })
				using (new MeasureWindowPanel { Component = camera.Component })
				{
					// Halves the readout width: start 100 and end 899 give a new end of 100 + 799
					// / 2 = 499. The change must reach the device while both panels are attached.
					area.end.x = area.start.x + (area.end.x - area.start.x) / 2;
					camera.Control.ReadoutArea.Current = area;

					Assert.True(Window.Get<CheckBox>(reticles2, "checkBoxShow").Checked);
					Assert.Equal(area, camera.Device.ReadoutArea);
				}
			}
		}

		[Fact]
		public void ReticlePanelsIgnoreShowAndCenterWhileTheCameraIsClosed()
		{
			using (Window w = new Window())
			{
				// With the camera closed, toggling the show boxes and clicking Center must not
				// fail. The default profile is opened again afterwards.
				w.Form.Camera.Profile = null;

				Window.Get<CheckBox>(w.Form.Reticles2, "checkBoxShow").Checked ^= true;
				Window.Get<CheckBox>(w.Form.Reticles, "checkBoxShow").Checked ^= true;
				w.Click(w.Form.Reticles2, "buttonCenter");

				w.Form.Camera.Profile = MainForm.DefaultProfile;
			}
		}

		[Fact]
		public void MeasureWindowModesFollowTheReadoutArea()
		{
			using (Window w = new Window())
			{
				var control = w.Form.Camera.BaseCameraControl;
				// The readout area (100,100)-(899,699) is 800 by 600 pixels.
				Window.Get<RadioButton>(w.Form.MeasureWindow, "radioButtonSpecific").Checked = true;
				control.LineGeneratorPosition(0).Current = new KPosition { x = 10, y = 10 };
				control.ReadoutArea.Current = new KArea { start = { x = 100, y = 100 }, end = { x = 899, y = 699 } };
				Window.Get<RadioButton>(w.Form.MeasureWindow, "radioButtonIntegral").Checked = true;
				ListView list = Window.Get<ListView>(w.Form.Persistency, "listView");
				Func<string> mode = () => list.FindItemWithText("Measure window mode").SubItems[1].Text;

				Assert.Equal(new KArea { end = { x = 799, y = 599 } }, w.Device.get_MeasureWindow(0));
				Assert.Equal(new KPosition(), w.Device.get_LGPosition(0));
				// A panel attached later reads the integral mode back from the camera. The
				// Persistency list shows it once its refresh has run.
				using (var panel = new MeasureWindowPanel { Component = w.Form.Camera })
					Assert.True(Window.Get<RadioButton>(panel, "radioButtonIntegral").Checked);
				Assert.True(Window.Wait(() => mode() == "Integral"), mode());
			}
		}

		[Fact]
		public void CameraChangingASpecificMeasureWindowIsNotWrittenBackHalfway()
		{
			using (Window w = new Window())
			{
				var control = w.Form.Camera.BaseCameraControl;
				Window.Get<RadioButton>(w.Form.MeasureWindow, "radioButtonSpecific").Checked = true;
				KArea area = control.ReadoutArea.Current;
				// A 50 by 50 window in the top-right corner of the readout area: start x is the
				// width minus 49 and end x is the width, both relative to the area's start.
				KArea corner = new KArea { start = { x = area.end.x - area.start.x - 49, y = 0 }, end = { x = area.end.x - area.start.x, y = 49 } };

				// Written from the camera side while the panel is in specific mode. The device
				// must keep the corner unchanged, and the width box must show 50.
				control.MeasureWindow(0).Current = corner;

				Assert.Equal(corner, w.Device.get_MeasureWindow(0));
				Assert.Equal(50, (int)Window.Get<NumericUpDown>(w.Form.MeasureWindow, "numericUpDownMwW").Value);
			}
		}

		[Fact]
		public void PersistencyRefreshesWithoutAGainControl()
		{
			using (Camera camera = new Camera())
			{
				// Removes the gain control; the Persistency timer tick must still run to the end.
				typeof(DXMBaseControl).GetField("m_gain", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(camera.Control, null);
				using (Persistency panel = new Persistency { Component = camera.Component })
					typeof(Persistency).GetMethod("timerTick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { null, EventArgs.Empty });
			}
		}

		[Fact]
		public void LightSourcePanelLetsGoOfTheCameraWhenDisposedOrReassigned()
		{
			using (Camera camera = new Camera())
			{
				// Neither the second assignment of the same component nor Dispose may leave a
				// handler on LightSource.
				ColorTypeOfLightSource panel = new ColorTypeOfLightSource { Component = camera.Component };
				panel.Component = camera.Component;
				panel.Dispose();

				Assert.False(camera.Control.LightSource.HasEventHandler());
			}
		}

		[Fact]
		public void CalibrationIsStoredPerSerialAndReadBackAfterReopening()
		{
			using (Window w = new Window())
			{
				// This is the panel's private calibration list, and the entry name is unique per
				// run.
				List<CalibrationStruct> list = Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList");
				string name = "test " + Guid.NewGuid();
				list.Add(new CalibrationStruct { identification = name, unit = "mm", pixelsPerUnit = 12.5 });

				w.Form.Camera.Profile = null;
				// Closing and reopening the camera reloads the list, which must still hold the new
				// entry with its 12.5 pixels per unit.
				w.Form.Camera.Profile = MainForm.DefaultProfile;

				list = Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList");
				Assert.Contains(list, c => c.identification == name && c.pixelsPerUnit == 12.5);
				// The entry is removed from the in-memory list again afterwards.
				list.RemoveAll(c => c.identification == name);
			}
		}

		[Fact]
		public void MeasurementShowsReticleDistancesAndAppendsThemToTheFile()
		{
			using (Window w = new Window())
			{
				// The same folder and file name the demo form gives Measurement.
				string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DXMDemo", "measurements.txt");
				long before = File.Exists(file) ? File.ReadAllLines(file).Length : 0;
				KPosition line1 = new KPosition { x = 100, y = 200 };
				w.Form.Camera.BaseCameraControl.LineGeneratorPosition(1).Current = line1;
				// Show is turned on, then the second reticle is selected and shown as well, so
				// both lines are visible.
				Window.Get<CheckBox>(w.Form.Reticles, "checkBoxShow").Checked = true;
				Window.Get<RadioButton>(w.Form.Reticles, "radioButtonRet2").Checked = true;
				Window.Get<CheckBox>(w.Form.Reticles, "checkBoxShow").Checked = true;
				KPosition line0 = w.Device.get_LGPosition(0);

				Assert.Equal(Math.Abs(line0.x - line1.x).ToString(), Window.Get<Label>(w.Form.Measurement, "labelDistPixelsX").Text);
				Assert.Equal(Math.Abs(line0.y - line1.y).ToString(), Window.Get<Label>(w.Form.Measurement, "labelDistPixelsY").Text);
				Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList").Add(new CalibrationStruct { identification = "half", unit = "mm", pixelsPerUnit = 2 });
				ComboBox calibrations = Window.Get<ComboBox>(w.Form.Measurement, "comboBoxCalibrations");
				calibrations.SelectedIndex = calibrations.Items.Add("half");
				// With 2 pixels per unit, the calibrated distance is half the pixel distance with
				// two decimals, so 60 pixels give 30.00.
				Assert.Equal((Math.Abs(line0.x - line1.x) / 2.0).ToString("0.00"), Window.Get<Label>(w.Form.Measurement, "labelDistCalibX").Text);
				w.Click(w.Form.Measurement, "buttonSaveMeasurement");
				// A new file gets three lines from the first save, and an existing file grows by
				// one line.
				Assert.Equal(before == 0 ? 3 : before + 1, File.ReadAllLines(file).Length);
				Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList").Clear();
			}
		}

		[Fact]
		public void MeasurementRemovesTheSelectedCalibrationAndReportsAFailedSave()
		{
			// A temporary file used as a folder name blocks creating the measurement folder
			// beneath it.
			string blocked = Path.GetTempFileName();
			using (Window w = new Window())
			{
				List<CalibrationStruct> list = Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList");
				ComboBox calibrations = Window.Get<ComboBox>(w.Form.Measurement, "comboBoxCalibrations");
				Window.Get<CheckBox>(w.Form.Reticles, "checkBoxShow").Checked = true;
				Window.Get<RadioButton>(w.Form.Reticles, "radioButtonRet2").Checked = true;
				Window.Get<CheckBox>(w.Form.Reticles, "checkBoxShow").Checked = true;
				foreach (string name in new[] { "one", "two" })
				{
					list.Add(new CalibrationStruct { identification = name, unit = "mm", pixelsPerUnit = 2 });
					calibrations.SelectedIndex = calibrations.Items.Add(name);
				}

				// Remove deletes the selected calibration, two, and the box falls back to one.
				w.Click(w.Form.Measurement, "buttonRemoveCalib");
				Assert.Equal("one", Assert.Single(list).identification);
				Assert.Equal("one", calibrations.SelectedItem);

				w.Form.Measurement.AppParams = new AppParams { measurementStorageFolder = Path.Combine(blocked, "sub"), measurementStorageName = "m.txt" };
				calibrations.SelectedIndex = calibrations.Items.Add("one");
				// Saving into a folder below a file must let an IOException out of the click.
				Assert.ThrowsAny<IOException>(() => w.Click(w.Form.Measurement, "buttonSaveMeasurement"));
				list.Clear();
			}
			File.Delete(blocked);
		}

		[Fact]
		public void CalibrationDialogRefusesBadLengthsAndAddsGoodOnes()
		{
			List<CalibrationStruct> list = new List<CalibrationStruct>();
			// 250 pixels are measured, so a unit length of 2 gives 250 / 2 = 125 pixels per unit.
			using (CalibrationDialog dialog = new CalibrationDialog(250, ref list))
			{
				dialog.Show();
				Window.Get<TextBox>(dialog, "textBoxIdentification").Text = "lens";
				// An empty or non-numeric unit length is refused, and nothing is added.
				foreach (string bad in new[] { "", "abc" })
				{
					Window.Get<TextBox>(dialog, "textBoxUnitValue").Text = bad;
					Window.Get<Button>(dialog, "buttonSave").PerformClick();
					Assert.Empty(list);
				}
				Window.Get<TextBox>(dialog, "textBoxUnitValue").Text = "2";
				Window.Get<Button>(dialog, "buttonSave").PerformClick();
			}

			Assert.Equal(125, Assert.Single(list).pixelsPerUnit);
			// The unit comes out as mm even though the test never sets it.
			Assert.Equal("mm", list[0].unit);
		}

		[Fact]
		public void DiagnosticsShowsTheCameraAndItsMeasureValuesAndWritesTheTestPattern()
		{
			using (Window w = new Window())
			{
				ListView list = Window.Get<ListView>(w.Form.Diagnostics, "listView");
				Func<string, int> value = label => int.Parse(list.FindItemWithText(label).SubItems[1].Text);
				// Waits until the first row shows a value and the CCD maximum is positive, so the
				// values read next are filled in.
				Window.Wait(() => list.Items[0].SubItems.Count > 1 && list.Items[0].SubItems[1].Text != "" && value("CCD maximum") > 0);
				int min = value("CCD minimum"), mean = value("CCD mean"), max = value("CCD maximum");
				// Index 1 of the test pattern box is written to the device's PatternGenerator as
				// 1.
				Window.Get<ComboBox>(w.Form.Diagnostics, "comboBoxTestPattern").SelectedIndex = 1;

				Assert.Equal("DX40-285CL", list.Items[0].SubItems[1].Text);
				// The statistics are ordered consistently and stay within 0 to 255.
				Assert.True(min <= mean && mean <= max && max <= 255, min + " " + mean + " " + max);
				Assert.Equal(1, w.Device.PatternGenerator);
			}
		}

		[Fact]
		public void PersistencyProfileListRestoresTheSettings()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxm");
			using (Window w = new Window())
			{
				var control = w.Form.Camera.BaseCameraControl;
				control.Gain.Current = 222;
				// The list the demo form hands Persistency includes Gain, so 222 is saved and
				// restored over the later 10.
				control.SaveProfile(Window.Get<List<string>>(w.Form.Persistency, "profilePropList"), path);
				control.Gain.Current = 10;

				control.LoadProfile(path);

				Assert.Equal(222, (int)w.Device.Gain);
			}
			File.Delete(path);
		}
	}

	public class AcquirePanelTests
	{
		[Fact]
		public void SnapKeepsAFrameOfTheCameraSize()
		{
			using (Window w = new Window())
			{
				// The snapped bitmap must match the device image width and height.
				w.Click(w.Form.AcquireStandard, "buttonSnap");

				Assert.True(Window.Wait(() => w.Form.AcquireStandard.SnappedBitmap != null));
				KSize size = w.Device.ImageSize;
				Assert.Equal(new Size((int)size.w, (int)size.h), w.Form.AcquireStandard.SnappedBitmap.Size);
			}
		}

		[Fact]
		public void SnapAndSaveWritesABitmapOfTheCameraSize()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
			using (Window w = new Window("FG=MVG;CAM=DX20-285CL"))
			{
				Window.Get<TextBox>(w.Form.AcquireSave, "textBoxFileName").Text = path;
				// Snap and save writes a bitmap to the typed path. The file must exist, be
				// non-empty, and be as wide as the camera image.
				w.Click(w.Form.AcquireSave, "buttonSnap");

				Assert.True(Window.Wait(() => File.Exists(path) && new FileInfo(path).Length > 0));
				Window.Pump(200);
				using (Bitmap saved = new Bitmap(path))
					Assert.Equal((int)w.Device.ImageSize.w, saved.Width);
			}
			File.Delete(path);
		}

		[Fact]
		public void PreviewComboSetsTheDisplayModeAndAcquireFormatIsEnabled()
		{
			using (Window w = new Window())
			{
				ComboBox modes = Window.Get<ComboBox>(w.Form.PreviewFormat, "comboBoxMode");
				modes.SelectedItem = VideoDisplayMode.KeepAspectRatio.ToString();

				// The mode box lists every VideoDisplayMode name, and choosing one by name sets
				// the preview's DisplayMode.
				Assert.Equal(Enum.GetNames(typeof(VideoDisplayMode)).Length, modes.Items.Count);
				Assert.Equal(VideoDisplayMode.KeepAspectRatio, w.Form.Preview.DisplayMode);
				Assert.True(Window.Get<ComboBox>(w.Form.AcquireFormat, "comboBoxPixelFormat").Enabled);
			}
		}
	}
}
