/*
 * Base DXGI object interface: private data keyed by a GUID pointer, plus GetParent, which writes a
 * raw pointer for the requested interface. Each derived interface here repeats these four methods
 * first, in this order.
 */
using System.Runtime.InteropServices;

namespace Windows.Win32.Graphics.Dxgi;

[global::System.Runtime.InteropServices.ComImport]
[Guid("AEC22FB8-76F3-4639-9BE0-28EB43A67A2E")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIObject
{
    void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    void GetParent(Guid* riid, out void* ppParent);
}
