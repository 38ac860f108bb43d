/*
 * DXGI factory interface for enumerating adapters, tying the factory to a window and creating swap
 * chains. The four IDXGIObject methods are redeclared first with new so the vtable slots line up,
 * because COM interop builds the slots from this interface's own declaration order.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi;

[global::System.Runtime.InteropServices.ComImport]
[Guid("7B7166EC-21C7-44AE-B21A-C9AE321AE369")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIFactory : IDXGIObject
{
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    /// <summary>
    /// DXGI_ERROR_NOT_FOUND past the last adapter is the normal end of enumeration, so EnumAdapters
    /// and the later EnumAdapters1 return the HRESULT rather than throw.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    HRESULT EnumAdapters(uint Adapter, out IDXGIAdapter ppAdapter);

    void MakeWindowAssociation(HWND WindowHandle, DXGI_MWA_FLAGS Flags);

    void GetWindowAssociation(HWND* pWindowHandle);

    /// <summary>
    /// PreserveSig hands back the HRESULT, so the caller must check a swap-chain creation failure
    /// rather than catch it.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    HRESULT CreateSwapChain([MarshalAs(UnmanagedType.IUnknown)] object pDevice, DXGI_SWAP_CHAIN_DESC* pDesc, out IDXGISwapChain ppSwapChain);

    void CreateSoftwareAdapter(HMODULE Module, out IDXGIAdapter ppAdapter);
}
