/*
 * A 12-byte native model list handled as a NativeVector: CopyFrom copies other into self, doing
 * nothing when self is null, and Release passes self to Module1.ReleaseVector.
 */
using NativeStd;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=12), NativeCppClass]
internal struct ModelsToDiscover
{
	// Methods
	[SpecialName]
	public unsafe static void CopyFrom(ModelsToDiscover* self, ModelsToDiscover* other)
	{
		if (self != null)
		{
			Module1.CopyVector((NativeVector*) self, (NativeVector*) other);
		}
	}

	[SpecialName]
	public unsafe static void Release(ModelsToDiscover* self)
	{
		Module1.ReleaseVector((NativeVector*) self);
	}
}
