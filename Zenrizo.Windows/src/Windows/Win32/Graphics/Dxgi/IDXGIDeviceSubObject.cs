/*
 * Redeclares the four IDXGIObject methods first so their vtable slots match. It then adds
 * GetDevice, which writes a raw interface pointer for the requested IID into ppDevice without
 * creating a managed wrapper.
 */
using System.Runtime.InteropServices;

namespace Windows.Win32.Graphics.Dxgi;

[global::System.Runtime.InteropServices.ComImport]
[Guid("3D3E0379-F9DE-4D58-BB6C-18D62992F1A6")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIDeviceSubObject : IDXGIObject
{
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    void GetDevice(Guid* riid, out void* ppDevice);
}
