/*
 * Tags a root parameter with values 0 to 4: DESCRIPTOR_TABLE is 0, 32BIT_CONSTANTS 1, CBV 2, SRV 3
 * and UAV 4.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_ROOT_PARAMETER_TYPE : int
{
	D3D12_ROOT_PARAMETER_TYPE_DESCRIPTOR_TABLE,
	D3D12_ROOT_PARAMETER_TYPE_32BIT_CONSTANTS,
	D3D12_ROOT_PARAMETER_TYPE_CBV,
	D3D12_ROOT_PARAMETER_TYPE_SRV,
	D3D12_ROOT_PARAMETER_TYPE_UAV,
}
