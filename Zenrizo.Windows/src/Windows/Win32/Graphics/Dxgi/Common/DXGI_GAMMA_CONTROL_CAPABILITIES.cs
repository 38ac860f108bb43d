using System.Buffers;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi.Common;

[InlineArray(1025)]
internal struct __float_1025
{
    public float e0;
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct DXGI_GAMMA_CONTROL_CAPABILITIES
{
    internal BOOL ScaleAndOffsetSupported;

    internal float MaxConvertedValue;

    internal float MinConvertedValue;

    internal uint NumGammaControlPoints;

    internal __float_1025 ControlPointPositions;
}
