using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Ole;
using Windows.Win32.System.Com.StructuredStorage;
using WinRT;

namespace Windows.Win32.Media.MediaFoundation;

[SupportedOSPlatform("windows6.0.6000")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
[global::System.Runtime.InteropServices.ComImport]
[Guid("7FEE9E9A-4A89-47A6-899C-B6A53A70FB67")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IMFActivate : IMFAttributes
{
    new void GetItem(Guid* guidKey, [Optional] PROPVARIANT_unmanaged* pValue);

    new void GetItemType(Guid* guidKey, MF_ATTRIBUTE_TYPE* pType);

    new void CompareItem(Guid* guidKey, in PROPVARIANT Value, Windows.Win32.Foundation.BOOL* pbResult);

    new void Compare([Optional] IMFAttributes? pTheirs, MF_ATTRIBUTES_MATCH_TYPE MatchType, Windows.Win32.Foundation.BOOL* pbResult);

    new void GetUINT32(Guid* guidKey, out uint punValue);

    new void GetUINT64(Guid* guidKey, out ulong punValue);

    new void GetDouble(Guid* guidKey, out double pfValue);

    new void GetGUID(Guid* guidKey, Guid* pguidValue);

    new void GetStringLength(Guid* guidKey, out uint pcchLength);

    new void GetString(Guid* guidKey, PWSTR pwszValue, uint cchBufSize, [Optional] uint* pcchLength);

    new void GetAllocatedString(Guid* guidKey, PWSTR* ppwszValue, out uint pcchLength);

    new void GetBlobSize(Guid* guidKey, out uint pcbBlobSize);

    new void GetBlob(Guid* guidKey, [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[]? pBuf, uint cbBufSize, [Optional] uint* pcbBlobSize);

    new void GetAllocatedBlob(Guid* guidKey, byte** ppBuf, out uint pcbSize);

    new void GetUnknown(Guid* guidKey, Guid* riid, out void* ppv);

    new void SetItem(Guid* guidKey, in PROPVARIANT Value);

    new void DeleteItem(Guid* guidKey);

    new void DeleteAllItems();

    new void SetUINT32(Guid* guidKey, uint unValue);

    new void SetUINT64(Guid* guidKey, ulong unValue);

    new void SetDouble(Guid* guidKey, double fValue);

    new void SetGUID(Guid* guidKey, Guid* guidValue);

    new void SetString(Guid* guidKey, PCWSTR wszValue);

    new void SetBlob(Guid* guidKey, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[]? pBuf, uint cbBufSize);

    new void SetUnknown(Guid* guidKey, [MarshalAs(UnmanagedType.IUnknown)] object? pUnknown);

    new void LockStore();

    new void UnlockStore();

    new void GetCount(out uint pcItems);

    new void GetItemByIndex(uint unIndex, Guid* pguidKey, [Optional] PROPVARIANT_unmanaged* pValue);

    new void CopyAllItems(IMFAttributes pDest);

    void ActivateObject(Guid* riid, out void* ppv);

    void ShutdownObject();

    void DetachObject();
}
