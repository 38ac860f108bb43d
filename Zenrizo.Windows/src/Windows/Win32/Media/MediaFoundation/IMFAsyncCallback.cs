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
[Guid("A27003CF-2354-4F2A-8D6A-AB7CFF15437E")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal unsafe interface IMFAsyncCallback
{
    void GetParameters(out uint pdwFlags, out uint pdwQueue);

    void Invoke(IMFAsyncResult pAsyncResult);
}
