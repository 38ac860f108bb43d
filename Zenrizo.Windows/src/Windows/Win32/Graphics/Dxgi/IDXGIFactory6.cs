/*
 * Extends IDXGIFactory5 with EnumAdapterByGpuPreference in the last slot, after restating every
 * inherited member with new in base order. Interop numbers slots from this list alone, so the list
 * must mirror the native vtable exactly.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi;

[global::System.Runtime.InteropServices.ComImport]
[Guid("C1B6694F-FF09-44A9-B03C-77900A0A1D17")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIFactory6 : IDXGIFactory5
{
    /// <summary>
    /// The GUID-keyed private-data methods and GetParent must stay first, in IDXGIObject's order.
    /// </summary>
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    /// <summary>
    /// EnumAdapters keeps PreserveSig, so reaching past the last adapter yields the not-found
    /// HRESULT instead of an exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    new HRESULT EnumAdapters(uint Adapter, out IDXGIAdapter ppAdapter);

    new void MakeWindowAssociation(HWND WindowHandle, DXGI_MWA_FLAGS Flags);

    new void GetWindowAssociation(HWND* pWindowHandle);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new HRESULT CreateSwapChain([MarshalAs(UnmanagedType.IUnknown)] object pDevice, DXGI_SWAP_CHAIN_DESC* pDesc, out IDXGISwapChain ppSwapChain);

    new void CreateSoftwareAdapter(HMODULE Module, out IDXGIAdapter ppAdapter);

    /// <summary>
    /// EnumAdapters1 behaves the same: the end of the list comes back as a returned code.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    new HRESULT EnumAdapters1(uint Adapter, out IDXGIAdapter1 ppAdapter);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new BOOL IsCurrent();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new BOOL IsWindowedStereoEnabled();

    new void CreateSwapChainForHwnd([MarshalAs(UnmanagedType.IUnknown)] object pDevice, HWND hWnd, DXGI_SWAP_CHAIN_DESC1* pDesc, [Optional] DXGI_SWAP_CHAIN_FULLSCREEN_DESC* pFullscreenDesc, [Optional] IDXGIOutput pRestrictToOutput, out IDXGISwapChain1 ppSwapChain);

    new void CreateSwapChainForCoreWindow([MarshalAs(UnmanagedType.IUnknown)] object pDevice, [MarshalAs(UnmanagedType.IUnknown)] object pWindow, DXGI_SWAP_CHAIN_DESC1* pDesc, [Optional] IDXGIOutput pRestrictToOutput, out IDXGISwapChain1 ppSwapChain);

    new void GetSharedResourceAdapterLuid(HANDLE hResource, LUID* pLuid);

    new void RegisterStereoStatusWindow(HWND WindowHandle, uint wMsg, out uint pdwCookie);

    new void RegisterStereoStatusEvent(HANDLE hEvent, out uint pdwCookie);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new void UnregisterStereoStatus(uint dwCookie);

    new void RegisterOcclusionStatusWindow(HWND WindowHandle, uint wMsg, out uint pdwCookie);

    new void RegisterOcclusionStatusEvent(HANDLE hEvent, out uint pdwCookie);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new void UnregisterOcclusionStatus(uint dwCookie);

    new void CreateSwapChainForComposition([MarshalAs(UnmanagedType.IUnknown)] object pDevice, DXGI_SWAP_CHAIN_DESC1* pDesc, [Optional] IDXGIOutput pRestrictToOutput, out IDXGISwapChain1 ppSwapChain);

    /// <summary>
    /// Returns the flags directly; removing PreserveSig would change the signature that interop
    /// expects.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    new DXGI_CREATE_FACTORY_FLAGS GetCreationFlags();

    /// <summary>
    /// EnumAdapterByLuid and EnumWarpAdapter write a raw pointer with no runtime callable wrapper,
    /// so the reference must be released by hand.
    /// </summary>
    new void EnumAdapterByLuid(LUID AdapterLuid, Guid* riid, out void* ppvAdapter);

    new void EnumWarpAdapter(Guid* riid, out void* ppvAdapter);

    /// <summary>
    /// The buffer size passed in bytes must match what the chosen Feature expects.
    /// </summary>
    new void CheckFeatureSupport(DXGI_FEATURE Feature, void* pFeatureSupportData, uint FeatureSupportDataSize);

    /// <summary>
    /// Enumerates adapters in the order set by GpuPreference, with index 0 as the first choice.
    /// Unlike EnumAdapters1, it throws when the index runs past the last adapter, since PreserveSig
    /// is absent.
    /// </summary>
    void EnumAdapterByGpuPreference(uint Adapter, DXGI_GPU_PREFERENCE GpuPreference, Guid* riid, out void* ppvAdapter);
}
