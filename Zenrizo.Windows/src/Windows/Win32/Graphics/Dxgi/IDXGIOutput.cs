using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
[global::System.Runtime.InteropServices.ComImport]
[Guid("AE02EEDB-C735-4690-8D52-5A8DC20213AA")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIOutput : IDXGIObject
{
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    DXGI_OUTPUT_DESC GetDesc();

    void GetDisplayModeList(DXGI_FORMAT EnumFormat, DXGI_ENUM_MODES Flags, ref uint pNumModes, [Optional] DXGI_MODE_DESC* pDesc);

    void FindClosestMatchingMode(DXGI_MODE_DESC* pModeToMatch, DXGI_MODE_DESC* pClosestMatch, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pConcernedDevice);

    void WaitForVBlank();

    void TakeOwnership([MarshalAs(UnmanagedType.IUnknown)] object pDevice, BOOL Exclusive);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    void ReleaseOwnership();

    void GetGammaControlCapabilities(DXGI_GAMMA_CONTROL_CAPABILITIES* pGammaCaps);

    void SetGammaControl(DXGI_GAMMA_CONTROL* pArray);

    void GetGammaControl(DXGI_GAMMA_CONTROL* pArray);

    void SetDisplaySurface(IDXGISurface pScanoutSurface);

    void GetDisplaySurfaceData(IDXGISurface pDestination);

    void GetFrameStatistics(DXGI_FRAME_STATISTICS* pStats);
}
