using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
[global::System.Runtime.InteropServices.ComImport]
[Guid("310D36A0-D2E7-4C0A-AA04-6A9D23B8886A")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGISwapChain : IDXGIDeviceSubObject
{
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    new void GetDevice(Guid* riid, out void* ppDevice);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    HRESULT Present(uint SyncInterval, DXGI_PRESENT Flags);

    void GetBuffer(uint Buffer, Guid* riid, out void* ppSurface);

    void SetFullscreenState(BOOL Fullscreen, [Optional] IDXGIOutput pTarget);

    void GetFullscreenState([Optional] BOOL* pFullscreen, [Optional] IDXGIOutput_unmanaged** ppTarget);

    DXGI_SWAP_CHAIN_DESC GetDesc();

    void ResizeBuffers(uint BufferCount, uint Width, uint Height, DXGI_FORMAT NewFormat, [MarshalAs(UnmanagedType.U4)] DXGI_SWAP_CHAIN_FLAG SwapChainFlags);

    void ResizeTarget(DXGI_MODE_DESC* pNewTargetParameters);

    void GetContainingOutput(out IDXGIOutput ppOutput);

    void GetFrameStatistics(DXGI_FRAME_STATISTICS* pStats);

    void GetLastPresentCount(out uint pLastPresentCount);
}
