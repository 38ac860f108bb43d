/*
 * Switch for conservative rasterization; OFF is zero, so a zeroed field leaves it off.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_CONSERVATIVE_RASTERIZATION_MODE : int
{
    D3D12_CONSERVATIVE_RASTERIZATION_MODE_OFF = 0,

    D3D12_CONSERVATIVE_RASTERIZATION_MODE_ON = 1,
}
