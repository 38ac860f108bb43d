/*
 * Gathers root parameters and static samplers as count-pointer pairs plus flags; each count must
 * match the elements its pointer addresses, and both arrays must stay fixed while native code
 * reads them.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_ROOT_SIGNATURE_DESC
{
	internal uint NumParameters;

	internal unsafe global::Windows.Win32.Graphics.Direct3D12.D3D12_ROOT_PARAMETER* pParameters;

	internal uint NumStaticSamplers;

	internal unsafe global::Windows.Win32.Graphics.Direct3D12.D3D12_STATIC_SAMPLER_DESC* pStaticSamplers;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_ROOT_SIGNATURE_FLAGS Flags;
}
