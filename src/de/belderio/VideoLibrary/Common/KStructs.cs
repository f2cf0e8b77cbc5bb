using System;
using System.Runtime.InteropServices;

namespace de.belderio.VideoLibrary.Common
{
	// The camera's value types. Field names and order are those of the device interfaces; the
	// type names are written to settings profiles.

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KPosition { public int x; public int y; }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KArea { public KPosition start; public KPosition end; }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KVersion { public byte major; public byte minor; }

	/// <summary>exBase codes 0..7: pixel clock, 1 µs, 10 µs, 100 µs, 1 ms, 10 ms, 100 ms, 1 s.</summary>
	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KExposureTime { public byte exBase; public uint exCounter; }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KStyleLG { public byte style; public byte color; }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KSizeLG { public byte width; public byte length; }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KRgb { public byte red; public byte green; public byte blue; }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KBinningHV { public byte hBinning; public byte vBinning; }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KSize { public uint w; public uint h; }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KPublicKey { }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KLoop { }

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct KAD9949Timing { }

	/// <summary>Marks an enum value in a settings profile; the value itself is a byte.</summary>
	[Serializable]
	public struct KEnum { }
}
