/*
 * Defines one serializable property class per camera value type. Each is a thin subclass that
 * fixes T of KVL_Property or KVL_RangeProperty and forwards the name and values to the base. Types
 * whose device range is a minimum and a maximum derive from KVL_RangeProperty. Types without such
 * a range derive from KVL_Property, and KVL_Enum and KVL_Area keep their own range data in fields.
 * Apart from those fields, the classes add no behaviour.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
	// The typed camera properties. (name, value, true) builds a value-only property; the other
	// constructors take the device's range and default, and Current starts at that default.

	[Serializable]
	public class KVL_Bool : KVL_Property<bool>
	{
		/// <summary>
		/// Booleans carry no range, so both constructors reach the same base constructor with a
		/// single value.
		/// </summary>
		public KVL_Bool(string name, bool currentVal, bool valueOnly) : base(name, currentVal) { }
		public KVL_Bool(string name, bool defaultVal) : base(name, defaultVal) { }
	}

	[Serializable]
	public class KVL_Enum : KVL_Property<byte>
	{
		private readonly Type range;

		public KVL_Enum(string name, byte currentVal, bool valueOnly) : base(name, currentVal) { }

		/// <summary>
		/// Keeps the enum type beside the byte default; the base sees only the byte.
		/// </summary>
		public KVL_Enum(string name, Type range, byte defaultVal) : base(name, defaultVal)
		{
			this.range = range;
		}

		/// <summary>The enum type whose values Current takes, null for a value-only property.</summary>
		public Type Range
		{
			get { return range; }
		}
	}

	[Serializable]
	public class KVL_Byte : KVL_RangeProperty<byte>
	{
		public KVL_Byte(string name, byte currentVal, bool valueOnly) : base(name, currentVal) { }
		/// <summary>
		/// The minimum, maximum and default go to the range base in that order.
		/// </summary>
		public KVL_Byte(string name, byte minVal, byte maxVal, byte defaultVal, byte stepSize) : base(name, minVal, maxVal, defaultVal) { }
	}

	[Serializable]
	public class KVL_SByte : KVL_RangeProperty<sbyte>
	{
		public KVL_SByte(string name, sbyte currentVal, bool valueOnly) : base(name, currentVal) { }
		public KVL_SByte(string name, sbyte minVal, sbyte maxVal, sbyte defaultVal, sbyte stepSize) : base(name, minVal, maxVal, defaultVal) { }
	}

	[Serializable]
	public class KVL_UInt16 : KVL_RangeProperty<ushort>
	{
		public KVL_UInt16(string name, ushort currentVal, bool valueOnly) : base(name, currentVal) { }
		public KVL_UInt16(string name, ushort minVal, ushort maxVal, ushort defaultVal, ushort stepSize) : base(name, minVal, maxVal, defaultVal) { }
	}

	[Serializable]
	public class KVL_UInt32 : KVL_RangeProperty<uint>
	{
		public KVL_UInt32(string name, uint currentVal, bool valueOnly) : base(name, currentVal) { }
		/// <summary>
		/// Unlike the smaller integer types, this range constructor takes no step size.
		/// </summary>
		public KVL_UInt32(string name, uint minVal, uint maxVal, uint defaultVal) : base(name, minVal, maxVal, defaultVal) { }
	}

	[Serializable]
	public class KVL_String : KVL_Property<string>
	{
		/// <summary>
		/// Text and version values have no range and no value-only flag: one constructor passes the
		/// value straight to the base.
		/// </summary>
		public KVL_String(string name, string value) : base(name, value) { }
	}

	[Serializable]
	public class KVL_Version : KVL_Property<KVersion>
	{
		public KVL_Version(string name, KVersion value) : base(name, value) { }
	}

	[Serializable]
	public class KVL_Area : KVL_Property<KArea>
	{
		public KVL_Area(string name, KArea currentVal, bool valueOnly) : base(name, currentVal) { }

		/// <summary>
		/// KArea is not a range type, so the corner limits are kept here in Min and Max, while the
		/// base holds only the default area.
		/// </summary>
		public KVL_Area(string name, KPosition minVal, KPosition maxVal, int stepSize, KArea defaultVal) : base(name, defaultVal)
		{
			Min = minVal;
			Max = maxVal;
		}

		/// <summary>
		/// Starts from an empty KArea, with Min and Max left at their defaults.
		/// </summary>
		public KVL_Area(string name, int stepSize) : base(name, new KArea()) { }

		/// <summary>
		/// Settable after construction; the value-only constructor never sets Min or Max.
		/// </summary>
		public KPosition Min { get; set; }

		public KPosition Max { get; set; }
	}

	[Serializable]
	public class KVL_Exposure : KVL_RangeProperty<KExposureTime>
	{
		/// <summary>The time bases, by their exBase code.</summary>
		public enum baseEnum { ClockPeriod, Microsecond, TenMicrosecond, HundredMicrosecond, Millisecond, TenMillisecond, HundredMillisecond, Second }

		public KVL_Exposure(string name, KExposureTime currentVal, bool valueOnly) : base(name, currentVal) { }
		/// <summary>
		/// The limits are whole KExposureTime values, base and counter together.
		/// </summary>
		public KVL_Exposure(string name, KExposureTime minVal, KExposureTime maxVal, KExposureTime defaultVal) : base(name, minVal, maxVal, defaultVal) { }
	}

	[Serializable]
	public class KVL_Position : KVL_RangeProperty<KPosition>
	{
		public KVL_Position(string name, KPosition currentVal, bool valueOnly) : base(name, currentVal) { }
		/// <summary>
		/// Positions get a two-dimensional range given by a minimum and a maximum KPosition.
		/// </summary>
		public KVL_Position(string name, KPosition minVal, KPosition maxVal, KPosition defaultVal) : base(name, minVal, maxVal, defaultVal) { }
	}

	[Serializable]
	public class KVL_StyleLG : KVL_Property<KStyleLG>
	{
		public KVL_StyleLG(string name, KStyleLG currentVal, bool valueOnly) : base(name, currentVal) { }
		public KVL_StyleLG(string name, Type styles, Type colors, KStyleLG defaultVal) : base(name, defaultVal) { }
	}

	[Serializable]
	public class KVL_SizeLG : KVL_RangeProperty<KSizeLG>
	{
		public KVL_SizeLG(string name, KSizeLG currentVal, bool valueOnly) : base(name, currentVal) { }
		public KVL_SizeLG(string name, KSizeLG minVal, KSizeLG maxVal, KSizeLG defaultVal) : base(name, minVal, maxVal, defaultVal) { }
	}

	[Serializable]
	public class KVL_Size : KVL_Property<KSize>
	{
		public KVL_Size(string name, KSize currentVal, bool valueOnly) : base(name, currentVal) { }
		/// <summary>
		/// Starts at a new KSize; this property has no range constructor.
		/// </summary>
		public KVL_Size(string name) : base(name, new KSize()) { }
	}

	[Serializable]
	public class KVL_RGB : KVL_RangeProperty<KRgb>
	{
		public KVL_RGB(string name, KRgb currentVal, bool valueOnly) : base(name, currentVal) { }
		/// <summary>
		/// Colour balance limits are whole KRgb values.
		/// </summary>
		public KVL_RGB(string name, KRgb minVal, KRgb maxVal, KRgb defaultVal) : base(name, minVal, maxVal, defaultVal) { }
	}

	[Serializable]
	public class KVL_Binning : KVL_Property<KBinningHV>
	{
		public KVL_Binning(string name, KBinningHV currentVal, bool valueOnly) : base(name, currentVal) { }
		public KVL_Binning(string name, Type range, KBinningHV defaultVal) : base(name, defaultVal) { }
	}

	[Serializable]
	public class KVL_PublicKey : KVL_Property<KPublicKey>
	{
		public KVL_PublicKey(string name, KPublicKey currentVal, bool valueOnly) : base(name, currentVal) { }
		/// <summary>
		/// Starts at a new KPublicKey and has no range.
		/// </summary>
		public KVL_PublicKey(string name) : base(name, new KPublicKey()) { }
	}
}
