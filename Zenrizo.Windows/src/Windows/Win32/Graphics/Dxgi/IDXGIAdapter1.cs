/*
 * Adapter interface that adds GetDesc1 after redeclaring every inherited method with new. COM
 * interop assigns vtable slots from this interface's own declaration order and ignores base
 * interfaces.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi;

[global::System.Runtime.InteropServices.ComImport]
[Guid("29038F61-3839-4626-91FD-086879011A05")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIAdapter1 : IDXGIAdapter
{
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    /// <summary>
    /// PreserveSig is kept here as well, so the end-of-enumeration HRESULT still comes back as a
    /// value rather than an exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    new HRESULT EnumOutputs(uint Output, out IDXGIOutput ppOutput);

    new DXGI_ADAPTER_DESC GetDesc();

    new void CheckInterfaceSupport(Guid* InterfaceName, out long pUMDVersion);

    DXGI_ADAPTER_DESC1 GetDesc1();
}
