/*
 * Clear value for depth-stencil targets: a float depth and a byte stencil.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_DEPTH_STENCIL_VALUE
{
    internal float Depth;

    internal byte Stencil;
}
