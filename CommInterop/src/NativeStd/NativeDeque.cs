/*
 * A 12-byte native deque: CopyFrom hands self and other to Module1.CopyDeque unless self is null,
 * and Release passes self to Module1.ReleaseDeque.
 */
namespace NativeStd
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Size=12), NativeCppClass]
	internal struct NativeDeque
	{
		// Methods
		[SpecialName]
		public unsafe static void CopyFrom(NativeDeque* self, NativeDeque* other)
		{
			if (self != null)
			{
				Module1.CopyDeque(self, other);
			}
		}

		[SpecialName]
		public unsafe static void Release(NativeDeque* self)
		{
			Module1.ReleaseDeque(self);
		}
	}
}
