/*
 * Clear value for a resource: a format plus a union that holds either a colour or a depth-stencil
 * pair.
 */
using System.Runtime.InteropServices;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_CLEAR_VALUE
{
    internal DXGI_FORMAT Format;

    internal D3D12_CLEAR_VALUE._Anonymous_e__Union Anonymous;

    /// <summary>
    /// Color and DepthStencil overlap at offset zero, so only one of them is meaningful at a time,
    /// and writing one changes the other.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal __float_4 Color;

        [FieldOffset(0)]
        internal D3D12_DEPTH_STENCIL_VALUE DepthStencil;
    }
}
