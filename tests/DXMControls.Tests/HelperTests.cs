/*
 * Unit tests for the helpers behind the camera panels. They cover profile parsing, frame
 * statistics over a small synthetic image, the ini file, property text, the exposure lookup table,
 * and cached values after failed device writes. The statistics tests feed StatisticEngine a 4x3
 * frame through RawDataCB with a fixed region, so every expected count and extreme can be read off
 * the pixel values.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using de.belderio.VideoLibrary;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.VideoLibrary.Source.DXM;
using de.belderio.VideoLibrary.Source.DXM.Controls;
using Xunit;

namespace DXMControls.Tests
{
	public class HelperTests
	{
		/// <summary>
		/// Keys match regardless of case, and surrounding spaces are trimmed. An unknown key such
		/// as PORT is ignored, and a missing key gives an empty string rather than null.
		/// </summary>
		[Theory]
		[InlineData(" fg = fw ; Cam=DX20-285CL;PORT=1", "fw", "DX20-285CL")]
		[InlineData("CAM=null", "", "null")]
		[InlineData("", "", "")]
		public void ProfileParserSplitsTheProfileAndNeverGivesNull(string profile, string fg, string cam)
		{
			IProfileParser parser = new ProfileParser();
			parser.ProfileString = profile;

			Assert.Equal(fg, parser.FGName);
			Assert.Equal(cam, parser.CamName);
		}

		/// <summary>
		/// Returns the same region for every statistic mode.
		/// </summary>
		private class Region : IROASource
		{
			public int X, Y, CX, CY;

			public void GetROA(out int x, out int y, out int cx, out int cy, StatisticMode mode)
			{
				x = X; y = Y; cx = CX; cy = CY;
			}
		}

		/// <summary>A 4x3 Y12 frame whose pixel (x, y) holds 100 * y + x.</summary>
		private static StatisticEngine Run(Region region, StatisticMode mode)
		{
			// The rows hold 0 to 3, 100 to 103 and 200 to 203. 24 is the byte length of the twelve
			// 16-bit pixels, and the array stays pinned only for the RawDataCB call.
			short[] pixels = new short[12];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = (short)(100 * (i / 4) + i % 4);
			StatisticEngine engine = new StatisticEngine(region) { Mode = mode };
			GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
			engine.RawDataCB(4, 3, 4, handle.AddrOfPinnedObject(), 24);
			handle.Free();
			return engine;
		}

		[Fact]
		public void FrameStatisticsClipTheRegionToTheImage()
		{
			// Negative sizes reach back from the start. x 5 back 3 spans columns 2 to 5, clipped
			// to columns 2 and 3; y 3 back 2 spans rows 1 to 3, clipped to rows 1 and 2. That
			// leaves pixels 102, 103, 202 and 203.
			StatisticEngine engine = Run(new Region { X = 5, Y = 3, CX = -3, CY = -2 }, StatisticMode.Frame);

			Assert.Equal(4, engine.Count);
			Assert.Equal(102, engine.Min);
			Assert.Equal(203, engine.Max);
		}

		[Fact]
		public void LineStatisticsFollowTheSegment()
		{
			// In line mode only points along the segment from (0,0) to (3,2) count. That gives
			// four samples, running from pixel value 0 at the start to 203 at the end.
			StatisticEngine engine = Run(new Region { X = 0, Y = 0, CX = 3, CY = 2 }, StatisticMode.Line);

			Assert.Equal(4, engine.Count);
			Assert.Equal(0, engine.Min);
			Assert.Equal(203, engine.Max);
		}

		[Fact]
		public void IniFileKeepsOtherSectionsWhenOneIsReplaced()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "app.ini");
			Inifile ini = new Inifile();
			// Opening a missing file for reading reports false.
			Assert.False(ini.Open(path, Inifile.Modes.Reading));
			ini.Open(path, Inifile.Modes.Writing);
			ini.WriteString("Calibration A", "Unit_1", "mm");
			// Two decimals are kept, so 12.345 reads back as 12.35.
			ini.WriteDouble("Calibration B", "PixelsPerUnit_1", 12.345, 2);
			ini.WriteString("Calibration A", "Abbreviation_1", null);
			ini.Close();

			// Reopening for writing keeps the existing content. Deleting one section must
			// therefore leave Calibration B intact, while Unit_1 falls back to the default.
			ini.Open(path, Inifile.Modes.Writing);
			int start = 0, end = 0;
			Assert.True(ini.FindSection("Calibration A", ref start, ref end));
			ini.DeleteSection("Calibration A");
			ini.Close();

			Assert.True(ini.Open(path, Inifile.Modes.Reading));
			Assert.Equal("No Entry", ini.ReadString("Calibration A", "Unit_1", "No Entry"));
			Assert.Equal(12.35, ini.ReadDouble("Calibration B", "PixelsPerUnit_1", -1));
			ini.Close();
			Directory.Delete(Path.GetDirectoryName(path), true);
		}

		[Theory]
		[InlineData("LGShow_1, Boolean, True")]
		[InlineData("MeasureWindow_0, KArea, 0, 0, 1359, 1023")]
		public void IndexedPropertyTextKeepsItsIndex(string text)
		{
			PropertyValue value = new PropertyValue();
			// The index suffix in the name, _1 or _0, survives a parse and reformat unchanged.
			value.String = text;

			Assert.Equal(text, value.String);
		}

		[Fact]
		public void LinearExposureTimesMapBackToTheirIndex()
		{
			DXMExposureTimeLinExponLUT lut = new DXMExposureTimeLinExponLUT(DXM_SENSORTYPES.DXM_ST_SONY_ICX285);

			// Each of the first 40 table entries maps back to its own index.
			for (int i = 0; i < 40; i++)
				Assert.Equal(i, lut.ToIndexValue(lut[i]));
			Assert.Equal(4, lut.ToIndexValue(1, 5));
		}

		[Fact]
		public void FailedColorCodingWriteKeepsTheCacheAndRelinks()
		{
			using (Camera camera = new Camera())
			{
				DXMBaseControl control = camera.Control;
				FailingDevice.Break(control.ColorCoding, "set_ColorCoding");
				byte coding = control.ColorCoding.Current;

				// A direct setter throws the IOException itself. The cached Current keeps its old
				// value, and the graph is running again.
				Assert.Throws<IOException>(() => control.ColorCoding.Current = 51);

				Assert.Equal(coding, control.ColorCoding.Current);
				Assert.Equal(GraphState.Run, ((DXMFilter)camera.Component.Filter).GraphDirector.State);
			}
		}

		[Fact]
		public void FailedFormatWritesRelinkTheVideo()
		{
			using (Camera camera = new Camera("FG=MVG;CAM=DX40S-285CL"))
			{
				DXMFilter filter = (DXMFilter)camera.Component.Filter;
				FailingDevice.Break(camera.Control.PacketSize, "set_PacketSize");
				FailingDevice.Break(camera.Control.SignatureMode, "set_SignatureMode", "signDevice");

				Assert.Throws<IOException>(() => camera.Control.PacketSize.Current = 2048);
				Assert.Equal(GraphState.Run, filter.GraphDirector.State);
				byte mode = camera.Control.SignatureMode.Current;
				// Writing a mode different from the current one forces a real device write, which
				// must fail and still leave the graph running.
				Assert.Throws<IOException>(() => camera.Control.SignatureMode.Current = (byte)(mode == 0 ? 1 : 0));
				Assert.Equal(GraphState.Run, filter.GraphDirector.State);
			}
		}

		[Fact]
		public void ExposureSequenceEntriesReachTheCamera()
		{
			using (Camera camera = new Camera())
			{
				KExposureTime time = new KExposureTime { exBase = 4, exCounter = 20 };
				// Entry 3 of the sequence list must land in the device's entry 3.
				camera.Control.ExposureSequenceList(3).Current = time;

				Assert.Equal(time, camera.Device.get_ExposureSequenceList(3));
			}
		}

		[Fact]
		public void ValueOnlyCoolingModeKeepsTheValue()
		{
			// A value-only property built from a byte accepts and keeps a new Current value.
			CoolingModeProperty mode = new CoolingModeProperty((byte)0);
			mode.Current = 1;

			Assert.Equal(1, mode.Current);
		}
	}
}
