using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
[global::System.Runtime.InteropServices.ComImport]
[Guid("790A45F7-0D42-4876-983A-0A55CFE6F4AA")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows8.0")]
internal unsafe interface IDXGISwapChain1 : IDXGISwapChain
{
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    new void GetDevice(Guid* riid, out void* ppDevice);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    new HRESULT Present(uint SyncInterval, DXGI_PRESENT Flags);

    new void GetBuffer(uint Buffer, Guid* riid, out void* ppSurface);

    new void SetFullscreenState(BOOL Fullscreen, [Optional] IDXGIOutput pTarget);

    new void GetFullscreenState([Optional] BOOL* pFullscreen, [Optional] IDXGIOutput_unmanaged** ppTarget);

    new DXGI_SWAP_CHAIN_DESC GetDesc();

    new void ResizeBuffers(uint BufferCount, uint Width, uint Height, DXGI_FORMAT NewFormat, [MarshalAs(UnmanagedType.U4)] DXGI_SWAP_CHAIN_FLAG SwapChainFlags);

    new void ResizeTarget(DXGI_MODE_DESC* pNewTargetParameters);

    new void GetContainingOutput(out IDXGIOutput ppOutput);

    new void GetFrameStatistics(DXGI_FRAME_STATISTICS* pStats);

    new void GetLastPresentCount(out uint pLastPresentCount);

    DXGI_SWAP_CHAIN_DESC1 GetDesc1();

    DXGI_SWAP_CHAIN_FULLSCREEN_DESC GetFullscreenDesc();

    void GetHwnd(HWND* pHwnd);

    void GetCoreWindow(Guid* refiid, out void* ppUnk);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    HRESULT Present1(uint SyncInterval, DXGI_PRESENT PresentFlags, DXGI_PRESENT_PARAMETERS* pPresentParameters);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    Windows.Win32.Foundation.BOOL IsTemporaryMonoSupported();

    void GetRestrictToOutput(out IDXGIOutput ppRestrictToOutput);

    void SetBackgroundColor(DXGI_RGBA* pColor);

    void GetBackgroundColor(DXGI_RGBA* pColor);

    void SetRotation(DXGI_MODE_ROTATION Rotation);

    void GetRotation(DXGI_MODE_ROTATION* pRotation);
}
