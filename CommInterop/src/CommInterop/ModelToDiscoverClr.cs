/*
 * Describes a device model by five strings: model name, USB PnP ID, vendor ID, product ID and
 * system object ID. op_Equality needs all five equal by string.Equals, while op_LessThan orders by
 * the same keys in turn with culture-aware CompareTo. Both are instance methods, so callers invoke
 * them by name rather than through == or <, and a null field on either side throws.
 */
namespace CommInterop
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	public class ModelToDiscoverClr
	{
		// Methods
		[SpecialName]
		[return: MarshalAs(UnmanagedType.U1)]
		public bool op_Equality(ModelToDiscoverClr kroRightHandSide)
		{
			return (((this.m_sModelName.Equals(kroRightHandSide.m_sModelName) && this.m_sUsbPnpId.Equals(kroRightHandSide.m_sUsbPnpId)) && (this.m_sUsbVendorId.Equals(kroRightHandSide.m_sUsbVendorId) && this.m_sUsbProductId.Equals(kroRightHandSide.m_sUsbProductId))) && this.m_SysObjId.Equals(kroRightHandSide.m_SysObjId));
		}

		[SpecialName]
		[return: MarshalAs(UnmanagedType.U1)]
		public bool op_LessThan(ModelToDiscoverClr kroRightHandSide)
		{
			// Example: model names "A" and "B" give true at once; equal names fall through to the
			// PnP IDs, then the vendor IDs, and so on.
			if (this.m_sModelName.CompareTo(kroRightHandSide.m_sModelName) < 0)
			{
				return true;
			}
			if (kroRightHandSide.m_sModelName.CompareTo(this.m_sModelName) < 0)
			{
				return false;
			}
			if (this.m_sUsbPnpId.CompareTo(kroRightHandSide.m_sUsbPnpId) < 0)
			{
				return true;
			}
			if (kroRightHandSide.m_sUsbPnpId.CompareTo(this.m_sUsbPnpId) < 0)
			{
				return false;
			}
			if (this.m_sUsbVendorId.CompareTo(kroRightHandSide.m_sUsbVendorId) < 0)
			{
				return true;
			}
			if (kroRightHandSide.m_sUsbVendorId.CompareTo(this.m_sUsbVendorId) < 0)
			{
				return false;
			}
			if (this.m_sUsbProductId.CompareTo(kroRightHandSide.m_sUsbProductId) < 0)
			{
				return true;
			}
			if (kroRightHandSide.m_sUsbProductId.CompareTo(this.m_sUsbProductId) < 0)
			{
				return false;
			}
			// When every earlier key ties, equal system object IDs end in false, so an entry is
			// never less than itself.
			if (this.m_SysObjId.CompareTo(kroRightHandSide.m_SysObjId) < 0)
			{
				return true;
			}
			kroRightHandSide.m_SysObjId.CompareTo(this.m_SysObjId);
			return false;
		}

		// Fields
		public string m_sModelName;
		public string m_sUsbPnpId;
		public string m_sUsbVendorId;
		public string m_sUsbProductId;
		public string m_SysObjId;
	}
}
