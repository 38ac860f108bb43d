/*
 * Extends IDXGIFactory with EnumAdapters1 and IsCurrent. Every IDXGIFactory member is repeated
 * first, in the same order and with the same PreserveSig settings; dropping or reordering one
 * would shift every later vtable slot.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi;

[global::System.Runtime.InteropServices.ComImport]
[Guid("770AAE78-F26F-4DBA-A829-253C83D1B387")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIFactory1 : IDXGIFactory
{
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new HRESULT EnumAdapters(uint Adapter, out IDXGIAdapter ppAdapter);

    new void MakeWindowAssociation(HWND WindowHandle, DXGI_MWA_FLAGS Flags);

    new void GetWindowAssociation(HWND* pWindowHandle);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new HRESULT CreateSwapChain([MarshalAs(UnmanagedType.IUnknown)] object pDevice, DXGI_SWAP_CHAIN_DESC* pDesc, out IDXGISwapChain ppSwapChain);

    new void CreateSoftwareAdapter(HMODULE Module, out IDXGIAdapter ppAdapter);

    /// <summary>
    /// Like EnumAdapters, this returns the HRESULT, so the not-found code that ends enumeration
    /// raises no exception. A loop over indexes 0, 1, 2 stops at the first failure code.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    HRESULT EnumAdapters1(uint Adapter, out IDXGIAdapter1 ppAdapter);

    /// <summary>
    /// PreserveSig returns the BOOL directly instead of an HRESULT.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    BOOL IsCurrent();
}
