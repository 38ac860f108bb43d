using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Ole;
using Windows.Win32.System.Com.StructuredStorage;
using WinRT;

namespace Windows.Win32.Media.MediaFoundation;

[SupportedOSPlatform("windows6.0.6000")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
[global::System.Runtime.InteropServices.ComImport]
[Guid("AC6B7889-0740-4D51-8619-905994A55CC6")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IMFAsyncResult
{
    void GetState([MarshalAs(UnmanagedType.IUnknown)] out object ppunkState);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    HRESULT GetStatus();

    void SetStatus(HRESULT hrStatus);

    void GetObject([MarshalAs(UnmanagedType.IUnknown)] out object ppObject);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    object GetStateNoAddRef();
}
