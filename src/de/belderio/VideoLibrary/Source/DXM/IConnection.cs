/*
 * Declares the COM interfaces through which .NET code reaches a DXM device. IConnection opens and
 * closes a profile and hands out named objects as IDispatch pointers. The imported dual interfaces
 * expose identity, cooling, device control and signature settings. For these imported dual
 * interfaces, calls from .NET go through the vtable, so the member order must follow the native
 * declaration. Late-bound callers instead use the DispId numbers. IDroppedFrames and IDynLink
 * carry no COM attributes and are plain managed interfaces.
 */
using System;
using System.Runtime.InteropServices;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Source.DXM
{
	#region IConnection

	/// <summary>
	/// Being IUnknown-based with no dispatch IDs, these methods are bound by vtable slot, so their
	/// order must not change.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("8D5DB6C4-AF97-44bd-8332-D9F70FB979A7")]
	public interface IConnection
	{
		void Open(string profile);
		void Close();
		/// <summary>
		/// The found object comes back through an out parameter marshalled as an IDispatch pointer,
		/// so it is usable through late binding.
		/// </summary>
		void FindObject(string name, [MarshalAs(UnmanagedType.IDispatch)] out object pDispObject);
	}

	#endregion

	#region IGufi
	// Interface: IGufi
	[Guid("65914E8D-2C04-4064-848F-9CBE8A5E52A6"),
	 ComImport,
	 InterfaceType(ComInterfaceType.InterfaceIsDual),
	 TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IGufi
	{
		/// <summary>
		/// Dispatch IDs 1 to 4 must match the native type library, since late-bound callers look
		/// members up by these numbers.
		/// </summary>
		[DispId(1)] string DeviceName { get; }
		[DispId(2)] string SerialNumber { get; }
		[DispId(3)] UInt32 FunctionModelID { get; }
		[DispId(4)] KVersion FunctionModelVersion { get; }
	}
	#endregion

	#region IDXMCooling
	/// <summary>
	/// No DispId attributes are given here, so .NET callers depend only on member order in the
	/// vtable.
	/// </summary>
	[Guid("FAAB1086-DA50-47d7-917A-40921F02268D"),
	 ComImport,
	 InterfaceType(ComInterfaceType.InterfaceIsDual),
	 TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IDXMCooling
	{
		#region properties
		byte CcdCooling { get; set; }
		byte CcdCoolingStatus { get; }
		byte SlowScan { get; set; }
		#endregion
	}
	#endregion

	#region IDXMDevice2
	/// <summary>
	/// The Guid, not the interface name, identifies this interface in QueryInterface, so it must
	/// equal the native IID.
	/// </summary>
	[Guid("1EB5F27E-87AC-485D-B908-D32C4B81EA60"),
	 ComImport,
	 InterfaceType(ComInterfaceType.InterfaceIsDual),
	 TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IDXMDevice2
	{
		#region properties
		#region firmware/hardware
		[DispId(1)]
		KVersion Revision { get; }
		[DispId(2)]
		KVersion SoftwareVersion { get; }
		[DispId(3)]
		KVersion FirmwareVersion { get; }
		[DispId(4)]
		KVersion HardwareVersion { get; }
		[DispId(5)]
		UInt32 Ping { get; }
		[DispId(6)]
		int Restart { get; set; }
		#endregion
		#region output control
		[DispId(7)]
		int OutputEnable { get; set; }
		#endregion
		#region settings
		/// <summary>
		/// LoadSettings and SaveSettings have only setters, so they can be assigned but never read.
		/// </summary>
		[DispId(8)]
		byte LoadSettings { set; }
		[DispId(9)]
		byte SaveSettings { set; }
		[DispId(10)]
		byte StartupSettings { get; set; }
		#endregion
		#region image measurement
		[DispId(11)]
		int ShowMeasureFrame { get; set; }
		[DispId(12)]
		byte MeasureFrameColor { get; set; }
		/// <summary>
		/// An indexed property appears as a get_/set_ method pair sharing one DispId, so both
		/// halves must keep the same number.
		/// </summary>
		[DispId(13)]
		KArea get_MeasureWindow(int index);
		[DispId(13)]
		void set_MeasureWindow(int index, KArea val);
		/// <summary>
		/// Only a getter exists, so measurement values are read per index and cannot be written.
		/// </summary>
		[DispId(14)]
		UInt32 get_MeasureValues(int index);
		#endregion
		#region sensor
		#region exposure
		[DispId(15)]
		int AET { get; set; }
		[DispId(16)]
		int AGC { get; set; }
		[DispId(17)]
		byte AutomaticLevel { get; set; }
		[DispId(18)]
		UInt16 Gain { get; set; }
		[DispId(19)]
		byte ExposureMode { get; set; }
		[DispId(20)]
		KExposureTime Exposure { get; set; }
		[DispId(21)]
		byte ExposureSequenceMode { get; set; }
		/// <summary>
		/// Same get_/set_ pairing as the measure window, here under DispId 22.
		/// </summary>
		[DispId(22)]
		KExposureTime get_ExposureSequenceList(int index);
		[DispId(22)]
		void set_ExposureSequenceList(int index, KExposureTime val);
		#endregion
		#region trigger
		[DispId(23)]
		int Trigger { get; set; }
		[DispId(24)]
		UInt16 TriggerTimer { get; set; }
		#endregion
		#region imaging
		[DispId(25)]
		KBinningHV Binning { get; set; }
		[DispId(26)]
		byte ColorCoding { get; set; }
		#endregion
		#region frame
		[DispId(27)]
		KSize ImageSize { get; }
		[DispId(28)]
		UInt32 TimeBetweenFrames { get; }
		[DispId(29)]
		KArea ReadoutArea { get; set; }
		/// <summary>
		/// DispId 66 sits out of numeric order; for vtable calls the position, not the number,
		/// picks the slot, so moving this declaration changes which native method is called.
		/// </summary>
		[DispId(66)]
		KArea get_ReadoutAreaDomain(int index);
		[DispId(30)]
		KArea FrameMask { get; set; }
		#endregion
		#region color balance
		[DispId(31)]
		byte AutoWhiteset { get; set; }
		[DispId(32)]
		KRgb ColorBalanceRGB { get; set; }
		[DispId(33)]
		byte ColorSaturation { get; set; }
		[DispId(34)]
		byte LightSource { get; set; }
		#endregion
		#region image appearance
		/// <summary>
		/// The only signed byte among the appearance settings, so negative gamma indices can be
		/// passed.
		/// </summary>
		[DispId(35)]
		SByte GammaIndex { get; set; }
		[DispId(36)]
		UInt16 Brightness { get; set; }
		[DispId(37)]
		byte Contrast { get; set; }
		[DispId(38)]
		byte Sharpness { get; set; }
		#endregion
		#endregion
		#region character generator
		/// <summary>
		/// Three indexed pairs, DispIds 39 to 41, share one index per entry; LGSize below is a
		/// single, non-indexed value.
		/// </summary>
		[DispId(39)]
		int get_LGShow(int index);
		[DispId(39)]
		void set_LGShow(int index, int val);
		[DispId(40)]
		KPosition get_LGPosition(int index);
		[DispId(40)]
		void set_LGPosition(int index, KPosition val);
		[DispId(41)]
		KStyleLG get_LGStyle(int index);
		[DispId(41)]
		void set_LGStyle(int index, KStyleLG val);
		[DispId(42)]
		KSizeLG LGSize { get; set; }
		#endregion
		#region external devices
		#region io
		[DispId(43)]
		byte IOMode { get; set; }
		[DispId(44)]
		byte IOPort { get; set; }
		#endregion
		#region ext serial port
		[DispId(45)]
		byte ExtSerialPortBaudrate { get; set; }
		[DispId(46)]
		string ExtSerialData { get; set; }
		#endregion
		#endregion
		#region service
		#region basic
		[DispId(47)]
		byte PatternGenerator { get; set; }
		[DispId(48)]
		byte BITStatus { get; }
		#endregion
		#region temperature
		/// <summary>
		/// Read-only and signed, so a status entry can hold a negative value.
		/// </summary>
		[DispId(49)]
		SByte get_TemperatureStatus(int index);
		#endregion
		#region adjustment
		[DispId(50)]
		int AdjustMode { get; set; }
		[DispId(51)]
		byte Adj_Preset { get; set; }
		[DispId(52)]
		KVersion Adj_HardwareVersion { get; }
		[DispId(53)]
		string Adj_SerialNumber { get; set; }
		[DispId(54)]
		KVersion Adj_Revision { get; set; }
		/// <summary>
		/// Each access width has its own DispId pair, 55 to 57, for byte, 16-bit and 32-bit values.
		/// </summary>
		[DispId(55)]
		byte get_Adj_Eeprom0_Byte(int index);
		[DispId(55)]
		void set_Adj_Eeprom0_Byte(int index, byte val);
		[DispId(56)]
		UInt16 get_Adj_Eeprom0_UInt16(int index);
		[DispId(56)]
		void set_Adj_Eeprom0_UInt16(int index, UInt16 val);
		[DispId(57)]
		UInt32 get_Adj_Eeprom0_UInt32(int index);
		[DispId(57)]
		void set_Adj_Eeprom0_UInt32(int index, UInt32 val);
		/// <summary>
		/// The same three widths again, under DispIds 58 to 60.
		/// </summary>
		[DispId(58)]
		byte get_Adj_PLD_Byte(int index);
		[DispId(58)]
		void set_Adj_PLD_Byte(int index, byte val);
		[DispId(59)]
		UInt16 get_Adj_PLD_UInt16(int index);
		[DispId(59)]
		void set_Adj_PLD_UInt16(int index, UInt16 val);
		[DispId(60)]
		UInt32 get_Adj_PLD_UInt32(int index);
		[DispId(60)]
		void set_Adj_PLD_UInt32(int index, UInt32 val);
		[DispId(61)]
		byte get_Adj_AD9949(int index);
		[DispId(61)]
		void set_Adj_AD9949(int index, byte val);
		[DispId(62)]
		KAD9949Timing Adj_AfeTiming { get; set; }
		[DispId(63)]
		UInt16 get_Adj_MinMaxGain(int index);
		[DispId(63)]
		void set_Adj_MinMaxGain(int index, UInt16 val);
		[DispId(64)]
		KLoop Adj_LoopParam { get; set; }
		#endregion
		#endregion
		/// <summary>
		/// DispId 65 follows the adjustment block in vtable order even though it is declared
		/// outside that region.
		/// </summary>
		[DispId(65)]
		byte Adj_Substrat { get; set; }
		#endregion
		#region readonly general
		/// <summary>
		/// Despite the region name, PacketSize has a setter; only ReadoutTime and PixelClock are
		/// read-only here.
		/// </summary>
		[DispId(67)]
		UInt16 PacketSize { get; set; }
		[DispId(68)]
		UInt32 ReadoutTime { get; }
		[DispId(69)]
		UInt32 PixelClock { get; }
		#endregion
	}
	#endregion

	#region IDXMSignature
	/// <summary>
	/// Like the cooling interface, it has no DispIds, so member order alone decides the vtable
	/// slots.
	/// </summary>
	[Guid("3E0FDB91-6C38-4030-B11D-DAA013197BAC"),
	 ComImport,
	 InterfaceType(ComInterfaceType.InterfaceIsDual),
	 TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IDXMSignature
	{
		#region properties
		byte SignatureMode { get; set; }
		UInt32 SignatureDataTimeout { get; set; }
		KPublicKey SignaturePublicKey { get; }
		/// <summary>
		/// The date-time and text inputs are write-only; the public key is the only value here that
		/// can be read and not set.
		/// </summary>
		int SignatureDataDateTime { set; }
		string SignatureDataText { set; }
		#endregion
	}
	#endregion

	#region IDroppedFrames
	/// <summary>
	/// It has no Guid or ComImport, so it is a managed interface that gives read-only dropped and
	/// not-dropped frame counts.
	/// </summary>
	public interface IDroppedFrames
	{
		int DroppedFrames { get; }
		int NotDroppedFrames { get; }
	}
	#endregion

	#region IDynLink
	/// <summary>
	/// Both methods report their outcome as a bool rather than by throwing.
	/// </summary>
	public interface IDynLink
	{
		bool Link();
		bool Unlink();
	}
	#endregion
}
