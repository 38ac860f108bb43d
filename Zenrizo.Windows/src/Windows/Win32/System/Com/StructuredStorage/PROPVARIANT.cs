namespace Windows.Win32.System.Com.StructuredStorage;

/// <summary>
/// Layout only: the 8-byte header (type tag and three reserved words) followed by the value union,
/// which is two pointers wide (the largest members are counted arrays and blobs: a count plus a
/// pointer). Nothing here reads the value, so the union is kept as opaque storage.
/// </summary>
internal struct PROPVARIANT
{
    /// <summary>
    /// VARENUM tag saying which union member is valid (VT_EMPTY = 0 for none).
    /// </summary>
    internal ushort vt;

    internal ushort wReserved1;

    internal ushort wReserved2;

    internal ushort wReserved3;

    internal nint Value0;

    internal nint Value1;
}
