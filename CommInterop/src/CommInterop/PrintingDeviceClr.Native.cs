namespace CommInterop
{
	using FMUSnmpUtil;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Printer details read by SNMP from the device's address: the PDLs its interpreters speak and
	/// the kinds of storage it has.
	/// </summary>
	public partial class PrintingDeviceClr
	{
		private const string Community = "public";
		private const string InterpreterEntry = "1.3.6.1.2.1.43.15.1.1";
		private const string StorageType = "1.3.6.1.2.1.25.2.3.1.2";
		private const string FixedDisk = "1.3.6.1.2.1.25.2.1.4";
		private const string RamDisk = "1.3.6.1.2.1.25.2.1.8";
		private const string FlashMemory = "1.3.6.1.2.1.25.2.1.9";

		internal unsafe PrintingDevice* NativeDevice
		{
			get { return this.m_poPrintingDevice; }
		}

		/// <summary>
		/// PCL (langPCL, 3) and PostScript (langPS, 6) from prtInterpreterLangFamily; XPS, which has
		/// no family of its own, from an interpreter whose prtInterpreterDescription names it.
		/// </summary>
		private void ReadSupportedPDLs()
		{
			foreach (KeyValuePair<string, string> entry in SnmpClient.Walk(this.GetIPAddress(), Community, InterpreterEntry, SnmpClient.Timeout))
			{
				string column = entry.Key.Substring(InterpreterEntry.Length + 1).Split('.')[0];
				if (column == "2")
				{
					this.PCLSupport |= entry.Value == "3";
					this.PSSupport |= entry.Value == "6";
				}
				else if (column == "5")
				{
					this.XPSSupport |= entry.Value.IndexOf("XPS", StringComparison.OrdinalIgnoreCase) >= 0;
				}
			}
		}

		/// <summary>Hard disk, flash and RAM disk from the hrStorageType entries.</summary>
		private void ReadDeviceStorage()
		{
			List<string> types = this.ReadStorageTypes();
			this.HDDSupport = types.Contains(FixedDisk);
			this.FlashSupport = types.Contains(FlashMemory);
			this.RAMDiskSupport = types.Contains(RamDisk);
		}

		/// <summary>HDDIndexFound: a storage entry of a fixed disk; SSDIndexFound: one of flash memory.</summary>
		private void ReadDeviceIndexStorage()
		{
			List<string> types = this.ReadStorageTypes();
			this.HDDIndexFound = types.Contains(FixedDisk);
			this.SSDIndexFound = types.Contains(FlashMemory);
		}

		private List<string> ReadStorageTypes()
		{
			return SnmpClient.Walk(this.GetIPAddress(), Community, StorageType, SnmpClient.Timeout).ConvertAll(entry => entry.Value);
		}
	}
}
