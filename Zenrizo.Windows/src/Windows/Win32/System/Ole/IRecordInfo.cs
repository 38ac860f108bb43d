using System.Runtime.InteropServices;

namespace Windows.Win32.System.Ole;

/// <summary>
/// Describes a user-defined record type held in a VARIANT or SAFEARRAY. Declared as a type only:
/// no line calls its slots, so none are listed.
/// </summary>
[ComImport]
[Guid("0000002F-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IRecordInfo
{
}
