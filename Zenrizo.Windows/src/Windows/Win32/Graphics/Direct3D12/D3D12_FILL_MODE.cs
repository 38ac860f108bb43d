/*
 * Triangle fill choice; the values are 2 and 3, so zero matches no member.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_FILL_MODE : int
{
    D3D12_FILL_MODE_WIREFRAME = 2,

    D3D12_FILL_MODE_SOLID = 3,
}
