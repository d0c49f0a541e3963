/*
 * Wraps a native DeviceDiscovery pointer so managed code can start, extend and stop a device
 * search and receive what it finds. StartDiscovery, ExtendSearchAutomaticallyClr and StopDiscovery
 * skip the native call when the pointer is null, while DiscoverLocalDevicesClr passes it
 * unchecked. Each native call is followed by GC.KeepAlive, so this wrapper stays reachable until
 * the call returns. Results come back through DiscoveryCallback, which turns the native device
 * pointer into a PrintingDeviceClr for the managed delegate.
 */
namespace CommInterop
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	public partial class DeviceDiscoveryClr : IDisposable
	{
		// Methods
		public unsafe void DiscoverLocalDevicesClr()
		{
			Module1.DiscoverLocalDevices(this.m_poDeviceDiscovery);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Builds a fresh wrapper, with every detail flag false, for each event; if no managed
		/// delegate has been set, invoking the field throws NullReferenceException.
		/// </summary>
		public unsafe void DiscoveryCallback(DiscoveryCallbackTypeClr eType, PrintingDevice* pDeviceFound, void* pVoid)
		{
			PrintingDeviceClr pDevice = new PrintingDeviceClr(pDeviceFound);
			this.m_oDeviceDiscoveryCallbackDelegateClr(eType, pDevice, new IntPtr(pVoid));
		}

		public unsafe void ExtendSearchAutomaticallyClr()
		{
			DeviceDiscovery* poDeviceDiscovery = this.m_poDeviceDiscovery;
			if (poDeviceDiscovery != null)
			{
				Module1.ExtendSearchAutomatically(poDeviceDiscovery);
			}
			GC.KeepAlive(this);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Destroy();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		public unsafe void StartDiscovery()
		{
			DeviceDiscovery* poDeviceDiscovery = this.m_poDeviceDiscovery;
			if (poDeviceDiscovery != null)
			{
				Module1.DiscoverLocalDevices(poDeviceDiscovery);
			}
			GC.KeepAlive(this);
		}

		public unsafe void StopDiscovery()
		{
			DeviceDiscovery* poDeviceDiscovery = this.m_poDeviceDiscovery;
			if (poDeviceDiscovery != null)
			{
				Module1.StopDiscovery(poDeviceDiscovery);
			}
			GC.KeepAlive(this);
		}

		// Fields
		private unsafe DeviceDiscovery* m_poDeviceDiscovery;
		private DiscoveryCallbackDelegateClr m_oDeviceDiscoveryCallbackDelegateClr;
		private DiscoveryCallbackDelegate m_oDeviceDiscoveryCallbackDelegate;

		// Nested Types
		public unsafe delegate void DiscoveryCallbackDelegate(DiscoveryCallbackTypeClr eType, PrintingDevice* pDeviceFound, void* pVoid);

		public delegate void DiscoveryCallbackDelegateClr(DiscoveryCallbackTypeClr eType, PrintingDeviceClr pDeviceFound, IntPtr pVoid);

		public enum DiscoveryCallbackTypeClr
		{
			// Fields
			DEVICES_FOUND = 0,
			DISCOVERY_COMPLETE = 1,
			WALKUP_DEVICES_FOUND = 2
		}
	}
}
