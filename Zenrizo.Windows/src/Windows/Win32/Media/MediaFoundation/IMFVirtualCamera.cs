/*
 * Declares the COM interface of a Media Foundation virtual camera for interop. It extends
 * IMFAttributes, but a ComImport interface's vtable is built only from its own declared members,
 * so every IMFAttributes slot is repeated with new, in native order, before the camera's own
 * methods. Each slot returns void, so the runtime turns a failing HRESULT into an exception
 * instead of handing it back. GUIDs, property keys and buffers go in as raw pointers, so the data
 * they point at must stay fixed for the whole call.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com.StructuredStorage;

namespace Windows.Win32.Media.MediaFoundation;

/// <summary>
/// A software camera registered with the frame server (Windows 11). The attribute store configures
/// the camera before Start; the outputs of GetMediaSource and CreateSync* are typed IUnknown
/// because no line reads them.
/// </summary>
[SupportedOSPlatform("windows10.0.22000")]
[ComImport]
[Guid("1C08A864-EF6C-4C75-AF59-5F2D68DA9563")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IMFVirtualCamera : IMFAttributes
{
    /// <summary>
    /// First base slot. The order from here to CopyAllItems must match IMFAttributes exactly,
    /// because moving or dropping one entry shifts every later call onto the wrong native method.
    /// </summary>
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

    /// <summary>
    /// riid names the interface wanted, and ppv receives a raw interface pointer that carries a
    /// reference the receiver must release.
    /// </summary>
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

    /// <summary>
    /// First IMFVirtualCamera slot, directly after the base interface's last one.
    /// </summary>
    void AddDeviceSourceInfo(PCWSTR DeviceSourceInfo);

    /// <summary>
    /// Type is a DEVPROPTYPE value.
    /// </summary>
    void AddProperty(DEVPROPKEY* pKey, uint Type, byte* pbData, uint cbData);

    /// <summary>
    /// dwRegType is a registry value type such as REG_DWORD, and cbData is the number of bytes read
    /// from pbData.
    /// </summary>
    void AddRegistryEntry(PCWSTR EntryName, PCWSTR SubkeyPath, uint dwRegType, byte* pbData, uint cbData);

    /// <summary>
    /// With a null callback the call returns once the camera is started.
    /// </summary>
    void Start([Optional] IMFAsyncCallback? pCallback);

    void Stop();

    /// <summary>
    /// Deletes the camera's registration, so a system-lifetime camera does not outlive this object.
    /// </summary>
    void Remove();

    void GetMediaSource([MarshalAs(UnmanagedType.IUnknown)] out object ppMediaSource);

    /// <summary>
    /// data and dataLength describe the output buffer, and dataWritten receives how many of its
    /// bytes were filled.
    /// </summary>
    void SendCameraProperty(Guid* propertySet, uint propertyId, uint propertyFlags, void* propertyPayload, uint propertyPayloadLength, void* data, uint dataLength, out uint dataWritten);

    void CreateSyncEvent(Guid* kseventSet, uint kseventId, uint kseventFlags, HANDLE eventHandle, [MarshalAs(UnmanagedType.IUnknown)] out object cameraSyncObject);

    void CreateSyncSemaphore(Guid* kseventSet, uint kseventId, uint kseventFlags, HANDLE semaphoreHandle, int semaphoreAdjustment, [MarshalAs(UnmanagedType.IUnknown)] out object cameraSyncObject);

    void Shutdown();
}
