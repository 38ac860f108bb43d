namespace Windows.Win32.System.Com.StructuredStorage;

/// <summary>
/// The pointer-passable twin of PROPVARIANT, for slots that write a value back through a raw
/// pointer; same layout.
/// </summary>
internal struct PROPVARIANT_unmanaged
{
    internal ushort vt;

    internal ushort wReserved1;

    internal ushort wReserved2;

    internal ushort wReserved3;

    internal nint Value0;

    internal nint Value1;
}
