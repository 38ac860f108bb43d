using System.CodeDom.Compiler;

namespace Windows.Win32.Graphics.Dxgi.Common;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct DXGI_SAMPLE_DESC
{
    internal uint Count;

    internal uint Quality;
}
