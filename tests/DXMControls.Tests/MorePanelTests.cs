using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Preview;
using de.belderio.VideoLibrary.Source.DXM.Controls.Measurement;
using DXMDemo;
using Xunit;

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
				Assert.True(Window.Get<RadioButton>(w.Form.Reticles2, "radioButtonThick").Checked);
				Assert.NotEqual(0, w.Device.LGSize.width);
				Assert.Equal(1, w.Device.ShowMeasureFrame);
				Assert.Equal(area.end.x - area.start.x, w.Device.get_MeasureWindow(0).end.x - w.Device.get_MeasureWindow(0).start.x);
				Assert.Equal(w.Device.get_MeasureWindow(0), w.Device.get_MeasureWindow(1));
			}
		}

		[Fact]
		public void Reticles2MovesAndStylesTheChosenLine()
		{
			using (Window w = new Window())
			{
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
		public void CalibrationIsStoredPerSerialAndReadBackAfterReopening()
		{
			using (Window w = new Window())
			{
				List<CalibrationStruct> list = Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList");
				string name = "test " + Guid.NewGuid();
				list.Add(new CalibrationStruct { identification = name, unit = "mm", pixelsPerUnit = 12.5 });

				w.Form.Camera.Profile = null;
				w.Form.Camera.Profile = MainForm.DefaultProfile;

				list = Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList");
				Assert.Contains(list, c => c.identification == name && c.pixelsPerUnit == 12.5);
				list.RemoveAll(c => c.identification == name);
			}
		}

		[Fact]
		public void MeasurementShowsReticleDistancesAndAppendsThemToTheFile()
		{
			using (Window w = new Window())
			{
				string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DXMDemo", "measurements.txt");
				long before = File.Exists(file) ? File.ReadAllLines(file).Length : 0;
				KPosition line1 = new KPosition { x = 100, y = 200 };
				w.Form.Camera.BaseCameraControl.LineGeneratorPosition(1).Current = line1;
				Window.Get<CheckBox>(w.Form.Reticles, "checkBoxShow").Checked = true;
				Window.Get<RadioButton>(w.Form.Reticles, "radioButtonRet2").Checked = true;
				Window.Get<CheckBox>(w.Form.Reticles, "checkBoxShow").Checked = true;
				KPosition line0 = w.Device.get_LGPosition(0);

				Assert.Equal(Math.Abs(line0.x - line1.x).ToString(), Window.Get<Label>(w.Form.Measurement, "labelDistPixelsX").Text);
				Assert.Equal(Math.Abs(line0.y - line1.y).ToString(), Window.Get<Label>(w.Form.Measurement, "labelDistPixelsY").Text);
				Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList").Add(new CalibrationStruct { identification = "half", unit = "mm", pixelsPerUnit = 2 });
				ComboBox calibrations = Window.Get<ComboBox>(w.Form.Measurement, "comboBoxCalibrations");
				calibrations.SelectedIndex = calibrations.Items.Add("half");
				Assert.Equal((Math.Abs(line0.x - line1.x) / 2.0).ToString("0.00"), Window.Get<Label>(w.Form.Measurement, "labelDistCalibX").Text);
				w.Click(w.Form.Measurement, "buttonSaveMeasurement");
				Assert.Equal(before == 0 ? 3 : before + 1, File.ReadAllLines(file).Length);
				Window.Get<List<CalibrationStruct>>(w.Form.Measurement, "calibrationList").Clear();
			}
		}

		[Fact]
		public void CalibrationDialogRefusesBadLengthsAndAddsGoodOnes()
		{
			List<CalibrationStruct> list = new List<CalibrationStruct>();
			using (CalibrationDialog dialog = new CalibrationDialog(250, ref list))
			{
				dialog.Show();
				Window.Get<TextBox>(dialog, "textBoxIdentification").Text = "lens";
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
			Assert.Equal("mm", list[0].unit);
		}

		[Fact]
		public void DiagnosticsShowsTheCameraAndItsMeasureValuesAndWritesTheTestPattern()
		{
			using (Window w = new Window())
			{
				ListView list = Window.Get<ListView>(w.Form.Diagnostics, "listView");
				Func<string, int> value = label => int.Parse(list.FindItemWithText(label).SubItems[1].Text);
				Window.Wait(() => list.Items[0].SubItems.Count > 1 && list.Items[0].SubItems[1].Text != "" && value("CCD maximum") > 0);
				int min = value("CCD minimum"), mean = value("CCD mean"), max = value("CCD maximum");
				Window.Get<ComboBox>(w.Form.Diagnostics, "comboBoxTestPattern").SelectedIndex = 1;

				Assert.Equal("DX40-285CL", list.Items[0].SubItems[1].Text);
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
				w.Click(w.Form.AcquireStandard, "buttonSnap");

				Assert.True(Window.Wait(() => w.Form.AcquireStandard.SnapppedBitmap != null));
				KSize size = w.Device.ImageSize;
				Assert.Equal(new Size((int)size.w, (int)size.h), w.Form.AcquireStandard.SnapppedBitmap.Size);
			}
		}

		[Fact]
		public void SnapAndSaveWritesABitmapOfTheCameraSize()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
			using (Window w = new Window("FG=MVG;CAM=DX20-285CL"))
			{
				Window.Get<TextBox>(w.Form.AcquireSave, "textBoxFileName").Text = path;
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

				Assert.Equal(Enum.GetNames(typeof(VideoDisplayMode)).Length, modes.Items.Count);
				Assert.Equal(VideoDisplayMode.KeepAspectRatio, w.Form.Preview.DisplayMode);
				Assert.True(Window.Get<ComboBox>(w.Form.AcquireFormat, "comboBoxPixelFormat").Enabled);
			}
		}
	}
}
