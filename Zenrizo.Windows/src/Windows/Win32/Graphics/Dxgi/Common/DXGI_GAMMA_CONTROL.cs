using System.Buffers;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32.Graphics.Dxgi.Common;

[InlineArray(1025)]
internal struct __DXGI_RGB_1025
{
    public DXGI_RGB e0;
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct DXGI_GAMMA_CONTROL
{
    internal DXGI_RGB Scale;

    internal DXGI_RGB Offset;

    internal __DXGI_RGB_1025 GammaCurve;
}
