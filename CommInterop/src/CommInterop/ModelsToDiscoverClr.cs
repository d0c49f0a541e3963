/*
 * Collects models without duplicates through AddModelIfUniqueClr, which scans every entry and
 * skips the add at the first one matching on all five key strings; the inherited List Add still
 * adds unchecked.
 */
namespace CommInterop
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;

	[DefaultMember("Item")]
	public class ModelsToDiscoverClr : List<ModelToDiscoverClr>
	{
		// Methods
		public void AddModelIfUniqueClr(ModelToDiscoverClr rModelToAdd)
		{
			foreach (ModelToDiscoverClr current in this)
			{
				if ((((current.m_sModelName.Equals(rModelToAdd.m_sModelName) && current.m_sUsbPnpId.Equals(rModelToAdd.m_sUsbPnpId)) && (current.m_sUsbProductId.Equals(rModelToAdd.m_sUsbProductId) && current.m_sUsbVendorId.Equals(rModelToAdd.m_sUsbVendorId))) && current.m_SysObjId.Equals(rModelToAdd.m_SysObjId)))
				{
					return;
				}
			}
			base.Add(rModelToAdd);
		}
	}
}
