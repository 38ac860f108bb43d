/*
 * Base COM view that every other Direct3D 12 interface here restates first, in this order: private
 * data keyed by GUID, then a debug name.
 */
namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Root of the Direct3D 12 object interfaces: private data and a debug name.
/// </summary>
[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("C4FEC28F-7966-4E95-9F94-F431CB56C3B8")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12Object
{
    /// <summary>
    /// pDataSize is in-out: pass null pData to have the needed byte count written, then call again
    /// with a buffer that large.
    /// </summary>
    unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    void SetName(Windows.Win32.Foundation.PCWSTR Name);
}
