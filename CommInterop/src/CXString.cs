/*
 * A four-byte native string whose Destroy passes its own pointer to Module1.DestroyString.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct CXString
{
	// Methods
	[SpecialName]
	public unsafe static void Destroy(CXString* self)
	{
		Module1.DestroyString(self);
	}
}
