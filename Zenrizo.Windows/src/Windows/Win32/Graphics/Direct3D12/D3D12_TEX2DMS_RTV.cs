/*
 * Carries a single uint, so the struct takes four bytes wherever it is embedded.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_TEX2DMS_RTV
{
	internal uint UnusedField_NothingToDefine;
}
