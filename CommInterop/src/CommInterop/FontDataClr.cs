namespace CommInterop
{
	using System;

	public class FontDataClr
	{
		// Fields
		public string FontName;
		public string CopyRight;
		public int FontID;
		public int Index;
		public SupportedStorageType SupportedStorage;
		public SupportedPDLType SupportedPDL;
		public FontDataClr.SupportedPersistenceType SupportedPersistence;

		// Nested Types
		public enum SupportedPDLType
		{
			// Fields
			Unknown_PDL = -2,
			/// <summary>
			/// Values are explicit and not contiguous (PCL 3, PS 6), so no code may assume an order
			/// or a dense range.
			/// </summary>
			PCL = 3,
			PCLMacro = 0x67,
			PS = 6,
			PSForm = 106
		}

		public enum SupportedPersistenceType
		{
			// Fields
			Unknown = -2,
			Downloaded = 4,
			INRAM = 3,
			Permanent = 5
		}

		public enum SupportedStorageType
		{
			// Fields
			FLASH = 4,
			HDD = 2,
			OTHER = 0,
			RAM = 1,
			ROM = 3,
			UNKNOWN = 7,
			VIRTUAL = 5
		}
	}
}
