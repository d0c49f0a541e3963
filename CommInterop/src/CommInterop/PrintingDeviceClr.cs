/*
 * Wraps a pointer to an 80-byte native PrintingDevice record and exposes its fields by raw byte
 * offsets. String getters hand the CXString at an offset to Module1.GetChars, build a managed
 * string from the result, then call GC.KeepAlive so the wrapper stays reachable through the read.
 * Flag and enum accessors read or write ints and bytes in place. PDL and storage flags live only
 * on the managed side and are filled on demand by the Read methods. Dispose destroys and frees
 * whatever pointer the wrapper holds.
 */
namespace CommInterop
{
	using NativeStd;
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	public partial class PrintingDeviceClr : IDisposable
	{
		// Methods
		public unsafe PrintingDeviceClr(PrintingDevice* pDevice)
		{
			// Keeps the pointer without copying the record; Destroy later frees it, so disposing
			// this wrapper frees the device for every other holder of the same pointer.
			this.m_poPrintingDevice = pDevice;
			this.DetailsAvailable = false;
			this.PSSupport = false;
			this.PCLSupport = false;
			this.XPSSupport = false;
			this.HDDSupport = false;
			this.FlashSupport = false;
			this.RAMDiskSupport = false;
			this.HDDIndexFound = false;
			this.SSDIndexFound = false;
		}

		public unsafe PrintingDeviceClr()
		{
			// Allocates exactly 80 bytes, the size Destroy hands back to Module1.delete; every
			// offset used below falls inside this block.
			PrintingDevice* printingDevicePtr = (PrintingDevice*) Module1.@new(80u);
			PrintingDevice* device = null;
			bool constructed = false;
			try
			{
				// If the allocation returns null, device stays null and the wrapper is built
				// empty, which IsNotNull then reports as false.
				if (printingDevicePtr != null)
				{
					device = Module1.ConstructDevice(printingDevicePtr);
				}
				constructed = true;
			}
			finally
			{
				// constructed is false here only when ConstructDevice threw; the raw block is
				// freed before the exception leaves, and no wrapper keeps a pointer to it.
				if (!constructed)
				{
					Module1.delete(printingDevicePtr, 80u);
				}
			}
			this.m_poPrintingDevice = device;
			this.DetailsAvailable = false;
			this.PSSupport = false;
			this.PCLSupport = false;
			this.XPSSupport = false;
			this.HDDSupport = false;
			this.FlashSupport = false;
			this.RAMDiskSupport = false;
			this.HDDIndexFound = false;
			this.SSDIndexFound = false;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Runs the native teardown before releasing the 80-byte block, then nulls the pointer so a
		/// second Dispose skips both; the flags go back to their constructor values.
		/// </summary>
		private unsafe void Destroy()
		{
			PrintingDevice* devicePtr = this.m_poPrintingDevice;
			if (devicePtr != null)
			{
				Module1.DestroyDevice(devicePtr);
				Module1.delete(devicePtr, 80u);
			}
			this.m_poPrintingDevice = null;
			this.DetailsAvailable = false;
			this.PSSupport = false;
			this.PCLSupport = false;
			this.XPSSupport = false;
			this.HDDSupport = false;
			this.FlashSupport = false;
			this.RAMDiskSupport = false;
			this.HDDIndexFound = false;
			this.SSDIndexFound = false;
			GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ConvertHostNameToDNSClr()
		{
			bool converted = Module1.ConvertHostNameToDNS(this.m_poPrintingDevice);
			GC.KeepAlive(this);
			return converted;
		}

		/// <summary>
		/// Each later Read step runs only while DetailsAvailable is still false, so a step that
		/// sets it stops the rest; the flag is then forced true, and further calls do nothing until
		/// Destroy clears it.
		/// </summary>
		public void GetDetailedPrinterInfo()
		{
			if (!this.DetailsAvailable)
			{
				this.ReadSupportedPDLs();
				if (!this.DetailsAvailable)
				{
					this.ReadDeviceStorage();
				}
				if (!this.DetailsAvailable)
				{
					this.ReadDeviceIndexStorage();
				}
				this.DetailsAvailable = true;
			}
		}

		public unsafe string GetDeviceId()
		{
			// Reads the CXString at offset 40. CXString is 4 bytes, so the 17 string fields fill
			// offsets 0 to 64 in steps of 4 (manufacturer 0, IP address 4, name 20, product 28,
			// PnP ID 64); 17 × 4 = 68 puts the two flag bytes at 68 and 69 and the two ints at 72
			// and 76, ending at 80.
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 40)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetDNSName()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 8)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetExpiration()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 48)));
			GC.KeepAlive(this);
			return str;
		}

		/// <summary>
		/// With a null pointer, after Dispose or a failed allocation, every getter here reads near
		/// address zero and fails; IsNotNull tells whether a device is held.
		/// </summary>
		public unsafe string GetIPAddress()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 4)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetManufacturer()
		{
			string str = new string(Module1.GetChars((CXString*) this.m_poPrintingDevice));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetName()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 0x14)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetNetworkMask()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 12)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetProduct()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 0x1c)));
			GC.KeepAlive(this);
			return str;
		}

		/// <summary>
		/// Reads the CXString at offset 16 and returns it; it changes nothing on the device.
		/// </summary>
		public unsafe string SetRouter()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 0x10)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetSysObjId()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 52)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetUsbProductId()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 60)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetUsbPnpId()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 64)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetUsbVendorId()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 56)));
			GC.KeepAlive(this);
			return str;
		}

		/// <summary>
		/// Goes through Module1.IsObrefenDevice rather than reading the byte at offset 0x45 that
		/// GetIsObrefenDevice and SetIsObrefenDevice use.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsObrefenDeviceClr()
		{
			bool isObrefen = Module1.IsObrefenDevice(this.m_poPrintingDevice);
			GC.KeepAlive(this);
			return isObrefen;
		}

		[SpecialName]
		[return: MarshalAs(UnmanagedType.U1)]
		public bool op_Equality(PrintingDeviceClr kroRightHandSide)
		{
			// Two devices are equal when both IP address and name match; both stay usable.
			return (this.GetIPAddress() == kroRightHandSide.GetIPAddress()) && (this.GetName() == kroRightHandSide.GetName());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsNotNull()
		{
			return (this.m_poPrintingDevice != null);
		}

		/// <summary>
		/// These flags stay false until a Read method sets them, so a false before any read does
		/// not show that the device lacks the feature.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetPSSupport()
		{
			return this.PSSupport;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetPCLSupport()
		{
			return this.PCLSupport;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetXPSSupport()
		{
			return this.XPSSupport;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetRAMDiskSupport()
		{
			return this.RAMDiskSupport;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetHDDSupport()
		{
			return this.HDDSupport;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetFlashSupport()
		{
			return this.FlashSupport;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsPrinterDetailsAvailable()
		{
			return this.DetailsAvailable;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetHDDIndexFound()
		{
			return this.HDDIndexFound;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetSSDIndexFound()
		{
			return this.SSDIndexFound;
		}

		/// <summary>
		/// Unlike GetDetailedPrinterInfo, these three never set DetailsAvailable themselves.
		/// </summary>
		public void GetSupportedIndexStorage()
		{
			if (!this.DetailsAvailable)
			{
				this.ReadDeviceIndexStorage();
			}
		}

		public void GetSupportedPDL()
		{
			if (!this.DetailsAvailable)
			{
				this.ReadSupportedPDLs();
			}
		}

		public void GetSupportedStorage()
		{
			if (!this.DetailsAvailable)
			{
				this.ReadDeviceStorage();
			}
		}

		/// <summary>
		/// Writes a single byte at offset 0x45 (69), 1 or 0.
		/// </summary>
		public unsafe void SetIsObrefenDevice([MarshalAs(UnmanagedType.U1)] bool bIsObrefenDevice)
		{
			*(bool*) (((byte*) this.m_poPrintingDevice) + 0x45) = bIsObrefenDevice;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetIsObrefenDevice()
		{
			return (*(((byte*) this.m_poPrintingDevice) + 0x45) != 0);
		}

		/// <summary>
		/// Stores the enum's raw int at offset 72 without a range check, so any int cast to
		/// DiscoveryTypesClr reaches the native record unchanged.
		/// </summary>
		public unsafe void SetMethodOfDiscovery(DiscoveryTypesClr eMethodOfDiscovery)
		{
			*(int*) (((byte*) this.m_poPrintingDevice) + 72) = (int) eMethodOfDiscovery;
		}

		public unsafe DiscoveryTypesClr GetMethodOfDiscovery()
		{
			return (DiscoveryTypesClr) (*(int*) (((byte*) this.m_poPrintingDevice) + 72));
		}

		public unsafe void SetPhaserDrive([MarshalAs(UnmanagedType.U1)] bool bPhaserDrive)
		{
			*(bool*) (((byte*) this.m_poPrintingDevice) + 0x44) = bPhaserDrive;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetPhaserDrive()
		{
			return (*(((byte*) this.m_poPrintingDevice) + 0x44) != 0);
		}

		public unsafe string GetCustomName()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 24)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetLocation()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 32)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetContact()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 36)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe string GetAuthorizedUser()
		{
			string str = new string(Module1.GetChars((CXString*) (((byte*) this.m_poPrintingDevice) + 44)));
			GC.KeepAlive(this);
			return str;
		}

		public unsafe void SetColorSupport(ColorSupportClr eColorSupport)
		{
			*(int*) (((byte*) this.m_poPrintingDevice) + 76) = (int) eColorSupport;
		}

		public unsafe ColorSupportClr GetColorSupport()
		{
			return (ColorSupportClr) (*(int*) (((byte*) this.m_poPrintingDevice) + 76));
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

		// Fields
		private unsafe PrintingDevice* m_poPrintingDevice;
		private string HostName;
		private bool PSSupport;
		private bool PCLSupport;
		private bool XPSSupport;
		private bool HDDSupport;
		private bool FlashSupport;
		private bool RAMDiskSupport;
		/// <summary>
		/// Cleared by both constructors and by Destroy, set by GetDetailedPrinterInfo; while true,
		/// the GetSupported calls skip their reads.
		/// </summary>
		private bool DetailsAvailable;
		private bool HDDIndexFound;
		private bool SSDIndexFound;

		// Nested Types
		public enum ColorSupportClr
		{
			// Fields
			COLOR_PRINTER = 0,
			COLOR_SUPPORT_UNKNOWN = 2,
			MONO_PRINTER = 1
		}

		/// <summary>
		/// Declared out of numeric order; the explicit values, DT_USB 0 through DT_Cloud 7, are
		/// what the int at offset 72 holds.
		/// </summary>
		public enum DiscoveryTypesClr
		{
			// Fields
			DT_Cloud = 7,
			DT_Parallel = 1,
			DT_SNMPBroadcast = 3,
			DT_SNMPSweep = 4,
			DT_TekDLP = 2,
			DT_USB = 0,
			DT_Walkup = 6,
			DT_WSD = 5
		}

		public enum PDLsClr
		{
			// Fields
			PDL_ANY = 4,
			PDL_PCL = 1,
			PDL_PS = 0,
			PDL_XL = 2,
			PDL_XPS = 3
		}
	}
}
