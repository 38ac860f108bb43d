/*
 * Selects which shader stages see a root parameter or static sampler: ALL is 0, then VERTEX 1
 * through MESH 7 in listed order.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_SHADER_VISIBILITY : int
{
	D3D12_SHADER_VISIBILITY_ALL,
	D3D12_SHADER_VISIBILITY_VERTEX,
	D3D12_SHADER_VISIBILITY_HULL,
	D3D12_SHADER_VISIBILITY_DOMAIN,
	D3D12_SHADER_VISIBILITY_GEOMETRY,
	D3D12_SHADER_VISIBILITY_PIXEL,
	D3D12_SHADER_VISIBILITY_AMPLIFICATION,
	D3D12_SHADER_VISIBILITY_MESH,
}
