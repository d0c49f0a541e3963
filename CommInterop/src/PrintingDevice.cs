using CommInterop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native record of one printer, 80 bytes; PrintingDeviceClr reads it at these fixed offsets, and
/// each CXString is a 4-byte handle, so the layout is the same on 32-bit and 64-bit machines.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size=80), NativeCppClass]
public struct PrintingDevice
{
	[FieldOffset(0)] internal CXString Manufacturer;
	[FieldOffset(4)] internal CXString IPAddress;
	[FieldOffset(8)] internal CXString DNSName;
	[FieldOffset(12)] internal CXString NetworkMask;
	[FieldOffset(16)] internal CXString Router;
	[FieldOffset(20)] internal CXString Name;
	[FieldOffset(24)] internal CXString CustomName;
	[FieldOffset(28)] internal CXString Product;
	[FieldOffset(32)] internal CXString Location;
	[FieldOffset(36)] internal CXString Contact;
	[FieldOffset(40)] internal CXString DeviceId;
	[FieldOffset(44)] internal CXString AuthorizedUser;
	[FieldOffset(48)] internal CXString Expiration;
	[FieldOffset(52)] internal CXString SysObjId;
	[FieldOffset(56)] internal CXString UsbVendorId;
	[FieldOffset(60)] internal CXString UsbProductId;
	[FieldOffset(64)] internal CXString UsbPnpId;
	[FieldOffset(68)] internal bool PhaserDrive;
	[FieldOffset(69)] internal bool IsObrefenDevice;
	[FieldOffset(72)] internal PrintingDeviceClr.DiscoveryTypesClr MethodOfDiscovery;
	[FieldOffset(76)] internal PrintingDeviceClr.ColorSupportClr ColorSupport;

	/// <summary>Number of CXString fields, which start at offset 0.</summary>
	internal const int StringCount = 17;
}
