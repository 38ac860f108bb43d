/*
 * Rectangular box in texel space given by its six edges; the start edges sit ahead of the end
 * edges in memory.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_BOX
{
    internal uint left;

    internal uint top;

    internal uint front;

    internal uint right;

    internal uint bottom;

    internal uint back;
}
