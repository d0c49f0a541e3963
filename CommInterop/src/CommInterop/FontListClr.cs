/*
 * Keeps a list of FontDataClr with PCL and PostScript counters that callers raise by hand as they
 * add entries, since Add leaves them alone. Initialize resets both counters and both flags and
 * empties the list.
 */
namespace CommInterop
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[DefaultMember("Item")]
	public class FontListClr : List<FontDataClr>
	{
		// Methods

		public int GetPCLFontsCount()
		{
			return this._PCLFontsCount;
		}

		public int GetPSFontsCount()
		{
			return this._PSFontsCount;
		}

		/// <summary>
		/// Returns 1 for a list marked not applicable even when it is empty, otherwise 1 only when
		/// it holds any entry, else 0.
		/// </summary>
		public int IsFontsLoaded()
		{
			if (this._FontsNotApplicable)
			{
				return 1;
			}
			return ((this.Count <= 0) ? 0 : 1);
		}

		public void IncrementPCLFontsCount()
		{
			this._PCLFontsCount++;
		}

		public void IncrementPSFontsCount()
		{
			this._PSFontsCount++;
		}

		public void Initialize()
		{
			this._PSFontsCount = 0;
			this._PCLFontsCount = 0;
			this._IsFontsLoaded = false;
			this._FontsNotApplicable = false;
			base.Clear();
		}

		public void SetFontsNotApplicable([MarshalAs(UnmanagedType.U1)] bool NotApplicable)
		{
			this._FontsNotApplicable = NotApplicable;
		}

		// Fields
		private int _PSFontsCount;
		private int _PCLFontsCount;
		private bool _IsFontsLoaded;
		private bool _FontsNotApplicable;
	}
}
