/*
 * Declares a public class with no fields or methods of its own.
 */
namespace CommInterop
{
	public class DeviceTransactionClr
	{
	}
}
