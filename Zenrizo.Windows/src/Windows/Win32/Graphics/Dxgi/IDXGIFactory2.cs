/*
 * Adds several features to IDXGIFactory1: a windowed-stereo query, three swap-chain creation paths
 * (window handle, core window, composition), a shared-resource adapter lookup, and cookie-based
 * stereo and occlusion status registration. All inherited members come first with new, in base
 * order, so the added methods land in the right vtable slots. Each Register call hands out a
 * cookie that the matching Unregister call takes back.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi;

[global::System.Runtime.InteropServices.ComImport]
[Guid("50C83A1C-E072-4C48-87B0-3630FA36A6D0")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIFactory2 : IDXGIFactory1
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

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new HRESULT EnumAdapters1(uint Adapter, out IDXGIAdapter1 ppAdapter);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new BOOL IsCurrent();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    BOOL IsWindowedStereoEnabled();

    /// <summary>
    /// Unlike CreateSwapChain, this has no PreserveSig, so a failing HRESULT becomes an exception.
    /// pDesc must point at a filled DXGI_SWAP_CHAIN_DESC1, and the full-screen description and
    /// output are the arguments marked Optional.
    /// </summary>
    void CreateSwapChainForHwnd([MarshalAs(UnmanagedType.IUnknown)] object pDevice, HWND hWnd, DXGI_SWAP_CHAIN_DESC1* pDesc, [Optional] DXGI_SWAP_CHAIN_FULLSCREEN_DESC* pFullscreenDesc, [Optional] IDXGIOutput pRestrictToOutput, out IDXGISwapChain1 ppSwapChain);

    /// <summary>
    /// The core window is passed as an IUnknown object rather than a handle.
    /// </summary>
    void CreateSwapChainForCoreWindow([MarshalAs(UnmanagedType.IUnknown)] object pDevice, [MarshalAs(UnmanagedType.IUnknown)] object pWindow, DXGI_SWAP_CHAIN_DESC1* pDesc, [Optional] IDXGIOutput pRestrictToOutput, out IDXGISwapChain1 ppSwapChain);

    void GetSharedResourceAdapterLuid(HANDLE hResource, LUID* pLuid);

    /// <summary>
    /// wMsg is the window message sent on stereo status changes; the out cookie identifies this
    /// registration for UnregisterStereoStatus.
    /// </summary>
    void RegisterStereoStatusWindow(HWND WindowHandle, uint wMsg, out uint pdwCookie);

    void RegisterStereoStatusEvent(HANDLE hEvent, out uint pdwCookie);

    /// <summary>
    /// PreserveSig with a void return means no HRESULT is checked, so unregistering raises no
    /// exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    void UnregisterStereoStatus(uint dwCookie);

    void RegisterOcclusionStatusWindow(HWND WindowHandle, uint wMsg, out uint pdwCookie);

    void RegisterOcclusionStatusEvent(HANDLE hEvent, out uint pdwCookie);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    void UnregisterOcclusionStatus(uint dwCookie);

    /// <summary>
    /// Takes neither a window handle nor a core window; only the device, pDesc and an optional
    /// output.
    /// </summary>
    void CreateSwapChainForComposition([MarshalAs(UnmanagedType.IUnknown)] object pDevice, DXGI_SWAP_CHAIN_DESC1* pDesc, [Optional] IDXGIOutput pRestrictToOutput, out IDXGISwapChain1 ppSwapChain);
}
