using System;
using System.Collections.Generic;
using de.belderio.VideoLibrary.Common;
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

			area.Current = new KArea();

			Assert.Equal(def, area.Default);
		}
	}
}
