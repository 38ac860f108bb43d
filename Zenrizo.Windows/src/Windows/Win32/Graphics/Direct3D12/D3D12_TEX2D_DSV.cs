/*
 * Selects the single mip level MipSlice of a 2D texture for this view.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_TEX2D_DSV
{
	internal uint MipSlice;
}
