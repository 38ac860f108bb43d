/*
 * Fixed border colors for static samplers, numbered 0 to 4; the UINT variants serve integer-format
 * textures.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_STATIC_BORDER_COLOR : int
{
	D3D12_STATIC_BORDER_COLOR_TRANSPARENT_BLACK,
	D3D12_STATIC_BORDER_COLOR_OPAQUE_BLACK,
	D3D12_STATIC_BORDER_COLOR_OPAQUE_WHITE,
	D3D12_STATIC_BORDER_COLOR_OPAQUE_BLACK_UINT,
	D3D12_STATIC_BORDER_COLOR_OPAQUE_WHITE_UINT,
}
