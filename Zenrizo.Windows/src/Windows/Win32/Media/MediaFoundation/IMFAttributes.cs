/*
 * Declares the attribute-store methods in native vtable order, since interop maps slots by
 * declaration order. Each getter and setter takes the key as a GUID pointer. Fixed-size values
 * come back through out parameters, while strings and blobs use a length query, a caller buffer,
 * or a natively allocated copy.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com.StructuredStorage;

namespace Windows.Win32.Media.MediaFoundation;

/// <summary>
/// A GUID-keyed store of typed values (UINT32, UINT64, double, GUID, string, blob, IUnknown) that
/// most Media Foundation objects expose.
/// </summary>
[SupportedOSPlatform("windows6.0.6000")]
[ComImport]
[Guid("2CD2D921-C447-44A7-A13C-4ADABFC247E3")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IMFAttributes
{
    /// <summary>
    /// pValue is an unmanaged PROPVARIANT, so nothing is marshalled back; clearing it is left to
    /// the caller.
    /// </summary>
    void GetItem(Guid* guidKey, [Optional] PROPVARIANT_unmanaged* pValue);

    void GetItemType(Guid* guidKey, MF_ATTRIBUTE_TYPE* pType);

    void CompareItem(Guid* guidKey, in PROPVARIANT Value, Windows.Win32.Foundation.BOOL* pbResult);

    void Compare([Optional] IMFAttributes? pTheirs, MF_ATTRIBUTES_MATCH_TYPE MatchType, Windows.Win32.Foundation.BOOL* pbResult);

    void GetUINT32(Guid* guidKey, out uint punValue);

    void GetUINT64(Guid* guidKey, out ulong punValue);

    void GetDouble(Guid* guidKey, out double pfValue);

    void GetGUID(Guid* guidKey, Guid* pguidValue);

    void GetStringLength(Guid* guidKey, out uint pcchLength);

    /// <summary>
    /// cchBufSize counts characters and must leave room for the terminating NUL, so a length of 5
    /// from GetStringLength needs a buffer of 6.
    /// </summary>
    void GetString(Guid* guidKey, PWSTR pwszValue, uint cchBufSize, [Optional] uint* pcchLength);

    /// <summary>
    /// Returns a string allocated with CoTaskMemAlloc; the caller frees it with
    /// Marshal.FreeCoTaskMem.
    /// </summary>
    void GetAllocatedString(Guid* guidKey, PWSTR* ppwszValue, out uint pcchLength);

    void GetBlobSize(Guid* guidKey, out uint pcbBlobSize);

    /// <summary>
    /// pBuf is marshalled out with cbBufSize as its length (SizeParamIndex 2), so it must hold at
    /// least the GetBlobSize byte count.
    /// </summary>
    void GetBlob(Guid* guidKey, [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[]? pBuf, uint cbBufSize, [Optional] uint* pcbBlobSize);

    /// <summary>
    /// The returned buffer is also CoTaskMem memory and must be freed by the caller.
    /// </summary>
    void GetAllocatedBlob(Guid* guidKey, byte** ppBuf, out uint pcbSize);

    /// <summary>
    /// Writes a raw pointer for riid with no wrapper created; the caller releases it.
    /// </summary>
    void GetUnknown(Guid* guidKey, Guid* riid, out void* ppv);

    void SetItem(Guid* guidKey, in PROPVARIANT Value);

    void DeleteItem(Guid* guidKey);

    void DeleteAllItems();

    void SetUINT32(Guid* guidKey, uint unValue);

    void SetUINT64(Guid* guidKey, ulong unValue);

    void SetDouble(Guid* guidKey, double fValue);

    void SetGUID(Guid* guidKey, Guid* guidValue);

    void SetString(Guid* guidKey, PCWSTR wszValue);

    void SetBlob(Guid* guidKey, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[]? pBuf, uint cbBufSize);

    void SetUnknown(Guid* guidKey, [MarshalAs(UnmanagedType.IUnknown)] object? pUnknown);

    /// <summary>
    /// LockStore keeps other threads out of the store until the matching UnlockStore, so the two
    /// calls must be paired.
    /// </summary>
    void LockStore();

    void UnlockStore();

    void GetCount(out uint pcItems);

    /// <summary>
    /// unIndex runs from 0 to GetCount minus one; the key of that item is written to pguidKey.
    /// </summary>
    void GetItemByIndex(uint unIndex, Guid* pguidKey, [Optional] PROPVARIANT_unmanaged* pValue);

    void CopyAllItems(IMFAttributes pDest);
}
