/*
 * COM view of a query heap. It adds nothing to the pageable base but still restates every base
 * slot in order, because interop builds the vtable only from the members each interface declares.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("0D9658AE-ED45-469E-A61D-970EC583CAB4")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12QueryHeap : ID3D12Pageable
{
    /// <summary>
    /// If these restated members drift from the base list, calls land on the wrong native method.
    /// </summary>
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    new unsafe void GetDevice(global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvDevice);
}
