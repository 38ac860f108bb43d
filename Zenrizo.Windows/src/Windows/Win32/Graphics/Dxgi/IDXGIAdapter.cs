using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi;

[global::System.Runtime.InteropServices.ComImport]
[Guid("2411E7E1-12AC-4CCF-BD14-9798E8534DC0")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IDXGIAdapter : IDXGIObject
{
    new void SetPrivateData(Guid* Name, uint DataSize, void* pData);

    new void SetPrivateDataInterface(Guid* Name, [MarshalAs(UnmanagedType.IUnknown), Optional] object? pUnknown);

    new void GetPrivateData(Guid* Name, ref uint pDataSize, void* pData);

    new void GetParent(Guid* riid, out void* ppParent);

    /// <summary>
    /// DXGI_ERROR_NOT_FOUND past the last output is the normal end of enumeration, so the HRESULT
    /// is returned rather than thrown.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    HRESULT EnumOutputs(uint Output, out IDXGIOutput ppOutput);

    DXGI_ADAPTER_DESC GetDesc();

    void CheckInterfaceSupport(Guid* InterfaceName, out long pUMDVersion);
}
