namespace CommInterop
{
	using FMUSnmpUtil;
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Net.Sockets;
	using System.Runtime.InteropServices;
	using System.Threading;

	/// <summary>
	/// Finds printers by SNMP: local discovery to the broadcast address, the automatic and the
	/// subnet sweeps, and the check of one address. Results come through the callback given to
	/// InitializeClr: DEVICES_FOUND once per printer, then DISCOVERY_COMPLETE once.
	/// </summary>
	public partial class DeviceDiscoveryClr
	{
		public unsafe DeviceDiscoveryClr()
		{
			DeviceDiscovery* discovery = (DeviceDiscovery*) Module1.@new((uint) sizeof(DeviceDiscovery));
			for (int i = 0; i < sizeof(DeviceDiscovery); i++)
			{
				((byte*) discovery)[i] = 0;
			}
			Module1.SetString(&discovery->Community, "public");
			discovery->DiscoveryTypes = 1 << (int) PrintingDeviceClr.DiscoveryTypesClr.DT_SNMPBroadcast;
			this.m_poDeviceDiscovery = discovery;
		}

		/// <summary>Stops any search, waits for it to end and frees the native object.</summary>
		public unsafe void Destroy()
		{
			DeviceDiscovery* discovery = this.m_poDeviceDiscovery;
			if (discovery == null)
			{
				return;
			}
			Module1.StopDiscovery(discovery);
			while (Volatile.Read(ref discovery->Running) != 0)
			{
				Thread.Sleep(20);
			}
			if (discovery->Callback != IntPtr.Zero)
			{
				GCHandle.FromIntPtr(discovery->Callback).Free();
			}
			Module1.DestroyString(&discovery->Community);
			ModelsToDiscover.Release(&discovery->Models);
			NativeStd.NativeVector.Release(&discovery->Found);
			Module1.delete(discovery, (uint) sizeof(DeviceDiscovery));
			this.m_poDeviceDiscovery = null;
		}

		/// <summary>
		/// Sets what to search and how: the callback (both delegates are kept alive here), the
		/// discovery types, the models to report (all when empty), the community and the PDL.
		/// </summary>
		public unsafe void InitializeClr(DiscoveryCallbackDelegateClr callback, List<PrintingDeviceClr.DiscoveryTypesClr> discoveryTypes, ModelsToDiscoverClr models, string community, PrintingDeviceClr.PDLsClr pdl)
		{
			DeviceDiscovery* discovery = this.m_poDeviceDiscovery;
			this.m_oDeviceDiscoveryCallbackDelegateClr = callback;
			this.m_oDeviceDiscoveryCallbackDelegate = new DiscoveryCallbackDelegate(this.DiscoveryCallback);
			if (discovery->Callback == IntPtr.Zero)
			{
				discovery->Callback = GCHandle.ToIntPtr(GCHandle.Alloc(this.m_oDeviceDiscoveryCallbackDelegate));
			}
			else
			{
				GCHandle handle = GCHandle.FromIntPtr(discovery->Callback);
				handle.Target = this.m_oDeviceDiscoveryCallbackDelegate;
			}
			discovery->DiscoveryTypes = 0;
			foreach (PrintingDeviceClr.DiscoveryTypesClr type in discoveryTypes)
			{
				discovery->DiscoveryTypes |= 1 << (int) type;
			}
			Module1.SetItems(&discovery->Models, models.ConvertAll(model => model.m_SysObjId));
			Module1.SetString(&discovery->Community, community);
			discovery->PDL = (int) pdl;
			GC.KeepAlive(this);
		}

		/// <summary>Blocking sweep of the hosts of gateway AND subnetMask.</summary>
		public unsafe void ExtendSearchToNetworkClr(string subnetMask, string gateway)
		{
			IPAddress mask, router;
			List<IPAddress> hosts = new List<IPAddress>();
			if (IPAddress.TryParse(subnetMask, out mask) && IPAddress.TryParse(gateway, out router) && router.AddressFamily == AddressFamily.InterNetwork)
			{
				hosts = Module1.Hosts(Module1.ToUInt(router), Module1.ToUInt(mask));
			}
			Module1.Sweep(this.m_poDeviceDiscovery, hosts);
			GC.KeepAlive(this);
		}

		/// <summary>Asks one address (or host name) by SNMP; when a printer answers, fills device from it.</summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool VerifyPrinterIP(string ipAddress, PrintingDeviceClr device)
		{
			IPAddress address;
			if (!IPAddress.TryParse(ipAddress, out address))
			{
				try
				{
					address = Array.Find(Dns.GetHostAddresses(ipAddress), a => a.AddressFamily == AddressFamily.InterNetwork);
				}
				catch (SocketException)
				{
				}
				if (address == null)
				{
					return false;
				}
			}
			string[] values = SnmpClient.Get(address, Module1.GetString(&this.m_poDeviceDiscovery->Community), Module1.DeviceOids, SnmpClient.Timeout);
			if (values == null)
			{
				return false;
			}
			Module1.FillDevice(device.NativeDevice, address.ToString(), values, PrintingDeviceClr.DiscoveryTypesClr.DT_SNMPSweep);
			GC.KeepAlive(this);
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool VerifyPrinterIP(string ipAddress)
		{
			using (PrintingDeviceClr device = new PrintingDeviceClr())
			{
				return this.VerifyPrinterIP(ipAddress, device);
			}
		}
	}
}
