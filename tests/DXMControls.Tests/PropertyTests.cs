/*
 * Checks the property layer under the camera controls. PropertyValue must turn a named, typed and
 * optionally indexed value into a settings line and read the same name, index, runtime type and
 * value back. The KVL properties must raise PropertyChanged, compare by value and keep Default
 * apart from Current. PropertyWriteTests uses FailingDevice to make chosen device setters throw or
 * report being unsupported. It then checks the cached value, the NotImplemented flag, and that the
 * filter graph is back in Run afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using de.belderio.VideoLibrary;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Source.DXM;
using de.belderio.VideoLibrary.Source.DXM.Controls;
using Xunit;

namespace DXMControls.Tests
{
	public class PropertyTests
	{
		public static IEnumerable<object[]> Values()
		{
			KArea area = new KArea();
			area.start.x = 8; area.start.y = 4; area.end.x = 1351; area.end.y = 1019;
			KExposureTime exp = new KExposureTime { exBase = 4, exCounter = 40 };
			// The test compares runtime types after reading, so every value is boxed as exactly
			// its row's type: (byte)200, not an int, and 4000000000U, which is beyond int's range.
			// The negative sbyte and KPosition checks that signs survive, and the string's comma
			// and space must come through the line unchanged.
			yield return new object[] { typeof(string), "hello, world" };
			yield return new object[] { typeof(bool), true };
			yield return new object[] { typeof(byte), (byte)200 };
			yield return new object[] { typeof(sbyte), (sbyte)-12 };
			yield return new object[] { typeof(ushort), (ushort)511 };
			yield return new object[] { typeof(uint), 4000000000U };
			yield return new object[] { typeof(KVersion), new KVersion { major = 2, minor = 1 } };
			yield return new object[] { typeof(KExposureTime), exp };
			yield return new object[] { typeof(KArea), area };
			yield return new object[] { typeof(KBinningHV), new KBinningHV { hBinning = 2, vBinning = 1 } };
			yield return new object[] { typeof(KSize), new KSize { w = 1344, h = 1016 } };
			yield return new object[] { typeof(KPosition), new KPosition { x = -3, y = 77 } };
			yield return new object[] { typeof(KRgb), new KRgb { red = 1, green = 2, blue = 3 } };
			yield return new object[] { typeof(KStyleLG), new KStyleLG { style = 1, color = 4 } };
			yield return new object[] { typeof(KSizeLG), new KSizeLG { width = 3, length = 9 } };
		}

		[Theory]
		[MemberData(nameof(Values))]
		public void SettingsLineReadsBackToSameNameTypeAndValue(Type type, object value)
		{
			// The String getter writes the line and the setter on a fresh PropertyValue parses it
			// back.
			string line = new PropertyValue("Setting", type, value).String;

			PropertyValue read = new PropertyValue();
			read.String = line;

			Assert.Equal("Setting", read.Name);
			Assert.Equal(type, read.Value.GetType());
			Assert.Equal(value, read.Value);
		}

		[Fact]
		public void IndexedLineCarriesItsIndex()
		{
			PropertyValue read = new PropertyValue();
			// The extra pair gives the index as an int with value 1, which must come back as
			// Index.
			read.String = new PropertyValue("LGPosition", typeof(KPosition), new KPosition { x = 5, y = 6 }, typeof(int), 1).String;

			Assert.Equal("LGPosition", read.Name);
			Assert.Equal(1, read.Index);
		}

		[Fact]
		public void CurrentRaisesPropertyChangedAndEqualsComparesByValue()
		{
			KVL_String name = new KVL_String("DeviceName", "a");
			List<string> seen = new List<string>();
			name.PropertyChanged += (s, e) => seen.Add(e.paramType);

			// new string('b', 1) builds a separate string instance, so Equals("b") succeeding
			// shows comparison by value, not by reference.
			name.Current = new string('b', 1);

			Assert.Equal(new[] { "CurrentValue" }, seen);
			Assert.True(name.Equals("b"));
			Assert.False(name.Equals("a"));
			Assert.True(name.HasEventHandler());
		}

		[Fact]
		public void EnabledStartsTrueAndRaisesOnlyOnChange()
		{
			KVL_Bool ping = new KVL_Bool("Ping", false);
			int events = 0;
			ping.PropertyChanged += (s, e) => events++;

			Assert.True(ping.Enabled);
			// Enabled already starts true, so setting true raises nothing and only the change to
			// false counts: one event in total.
			ping.Enabled = true;
			ping.Enabled = false;

			Assert.Equal(1, events);
			Assert.False(ping.Enabled);
		}

		[Fact]
		public void AreaKeepsItsDefaultApartFromCurrent()
		{
			KArea def = new KArea();
			def.end.x = 99; def.end.y = 49;
			KVL_Area area = new KVL_Area("ReadoutArea", new KPosition(), new KPosition { x = 99, y = 49 }, 2, def);

			// Assigning a fresh Current must leave Default equal to the area passed to the
			// constructor.
			area.Current = new KArea();

			Assert.Equal(def, area.Default);
		}
	}

	/// <summary>Writes that the camera fails or that cross the camera's modes.</summary>
	public class PropertyWriteTests
	{
		/// <summary>
		/// The setting name labels each theory case and appears in the failure message.
		/// </summary>
		private static object[] Case(string setting, Action<DXMBaseControl> write)
		{
			return new object[] { setting, write };
		}

		/// <summary>
		/// The failed write is reported, or an unsupported one marks the setting so, and either
		/// leaves the cached value as the camera holds it.
		/// </summary>
		private static void Fails<T>(KVL_Property<T> property, string member, T value, bool unsupported = false)
		{
			// A failing write must throw IOException. An unsupported one, given
			// NotImplementedException, must return quietly and set NotImplemented. In both cases
			// Current must stay what it was before.
			T before = property.Current;
			FailingDevice.Break(property, member, error: unsupported ? new NotImplementedException() : null);
			if (unsupported)
				property.Current = value;
			else
				Assert.Throws<IOException>(() => property.Current = value);
			Assert.Equal(before, property.Current);
			Assert.Equal(unsupported, property.NotImplemented);
		}

		public static IEnumerable<object[]> FailedWrites()
		{
			KArea area = new KArea();
			area.start.x = 8; area.start.y = 8; area.end.x = 647; area.end.y = 487;
			KExposureTime exposure = new KExposureTime { exBase = 4, exCounter = 20 };
			// Each of these is written once to a failing camera and once to one that lacks the setting.
			foreach (bool unsupported in new[] { false, true })
			{
				// The suffix keeps the names of the two passes apart: 13 settings twice, plus the
				// two cases below, make 28 cases.
				string lacking = unsupported ? " unsupported" : "";
				yield return Case("Binning" + lacking, c => Fails(c.Binning, "set_Binning", new KBinningHV { hBinning = 2, vBinning = 2 }, unsupported));
				yield return Case("FrameMask" + lacking, c => Fails(c.FrameMask, "set_FrameMask", area, unsupported));
				// The sequence property is built here, at index 0 on this control, rather than
				// read from the control.
				yield return Case("ExposureSequenceList" + lacking, c => Fails(new ExposureSequenceListProperty(0, exposure, exposure, exposure, c), "set_ExposureSequenceList", exposure, unsupported));
				// The byte cast keeps the new value different even at 255, where 256 wraps to 0.
				yield return Case("ColorSaturation" + lacking, c => Fails(c.ColorSaturation, "set_ColorSaturation", (byte)(c.ColorSaturation.Current + 1), unsupported));
				yield return Case("ColorBalanceRGB" + lacking, c => Fails(c.ColorBalanceRGB, "set_ColorBalanceRGB", new KRgb { red = 100, green = 110, blue = 120 }, unsupported));
				yield return Case("IOMode" + lacking, c => Fails(c.IOMode, "set_IOMode", (byte)3, unsupported));
				yield return Case("IOPort" + lacking, c => Fails(c.IOPort, "set_IOPort", (byte)3, unsupported));
				// Negating the current flag guarantees the write asks for a change.
				yield return Case("OutputEnable" + lacking, c => Fails(c.OutputEnable, "set_OutputEnable", !c.OutputEnable.Current, unsupported));
				yield return Case("Trigger" + lacking, c => Fails(c.Trigger, "set_Trigger", !c.Trigger.Current, unsupported));
				yield return Case("TriggerTimer" + lacking, c => Fails(c.TriggerTimer, "set_TriggerTimer", (ushort)500, unsupported));
				yield return Case("ExtSerialBaudrate" + lacking, c => Fails(c.ExtSerialBaudrate, "set_ExtSerialPortBaudrate", (byte)4, unsupported));
				yield return Case("ExtSerialData" + lacking, c => Fails(c.ExtSerialData, "set_ExtSerialData", "unsent", unsupported));
				yield return Case("PatternGenerator" + lacking, c => Fails(c.PatternGenerator, "set_PatternGenerator", (byte)1, unsupported));
			}
			yield return Case("ExposureMode", c =>
			{
				FailingDevice.Break(c.ExposureMode, "set_ExposureMode");
				// Only the exception is checked for the mode; the cached value is not compared.
				Assert.Throws<IOException>(() => c.ExposureMode.Current = 3);
			});
			yield return Case("ReadoutArea", c =>
			{
				FailingDevice.Break(c.ReadoutArea, "set_ReadoutArea");
				// The theory passes this case only if the write throws nothing.
				c.ReadoutArea.Current = area;
			});
		}

		[Theory]
		[MemberData(nameof(FailedWrites))]
		public void FailedOrUnsupportedWriteKeepsTheCachedValueAndRelinks(string setting, Action<DXMBaseControl> write)
		{
			using (Camera camera = new Camera())
			{
				write(camera.Control);

				// Whatever the write did, the filter graph must have returned to Run.
				Assert.True(((DXMFilter)camera.Component.Filter).GraphDirector.State == GraphState.Run, setting + " left the camera unlinked");
			}
		}

		[Fact]
		public void ExposureModeSetsTriggerForTheNewModeOnASigningCamera()
		{
			using (Camera camera = new Camera("FG=MVG;CAM=DX40S-285CL"))
			{
				camera.Control.ExposureMode.Current = 3;
				// On this profile, mode 3 must enable Trigger and mode 1 must disable it again.
				Assert.True(camera.Control.Trigger.Enabled);

				camera.Control.ExposureMode.Current = 1;
				Assert.False(camera.Control.Trigger.Enabled);
			}
		}

		[Fact]
		public void ValueOnlyModeAndBinningTakeANewValue()
		{
			// Built from values alone, with no control behind them, these properties must still
			// take a new Current.
			ExposureModeProperty mode = new ExposureModeProperty(1);
			BinningProperty binning = new BinningProperty(new KBinningHV { hBinning = 1, vBinning = 1 });

			mode.Current = 3;
			binning.Current = new KBinningHV { hBinning = 2, vBinning = 2 };

			Assert.Equal(3, mode.Current);
			Assert.Equal(2, binning.Current.hBinning);
		}
	}
}
