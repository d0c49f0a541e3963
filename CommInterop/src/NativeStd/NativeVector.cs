/*
 * A 12-byte native vector, the layout ModelsToDiscover is cast to: CopyFrom calls
 * Module1.CopyVector unless self is null, and Release calls Module1.ReleaseVector.
 */
namespace NativeStd
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Size=12), NativeCppClass]
	internal struct NativeVector
	{
		// Methods
		[SpecialName]
		public unsafe static void CopyFrom(NativeVector* self, NativeVector* other)
		{
			if (self != null)
			{
				Module1.CopyVector(self, other);
			}
		}

		[SpecialName]
		public unsafe static void Release(NativeVector* self)
		{
			Module1.ReleaseVector(self);
		}
	}
}
