using NativeStd;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native discovery object behind DeviceDiscoveryClr: the callback, what to search and how, and
/// the state of the searches now running. Module1 runs the searches on it.
/// </summary>
[StructLayout(LayoutKind.Sequential), NativeCppClass]
internal struct DeviceDiscovery
{
	/// <summary>GCHandle of the DiscoveryCallbackDelegate, zero until initialized.</summary>
	internal IntPtr Callback;
	/// <summary>One bit per PrintingDeviceClr.DiscoveryTypesClr value.</summary>
	internal int DiscoveryTypes;
	internal CXString Community;
	internal int PDL;
	/// <summary>System object ids to report; when empty every device is reported.</summary>
	internal ModelsToDiscover Models;
	/// <summary>Addresses already reported by the searches now running.</summary>
	internal NativeVector Found;
	/// <summary>Number of searches running; DISCOVERY_COMPLETE is sent when it falls to 0.</summary>
	internal int Running;
	/// <summary>Set by StopDiscovery; the running searches end at their next check.</summary>
	internal int Stop;
}
