/*
 * Describes a sampler baked into the root signature: the same sampler state as a heap sampler,
 * plus its shader register, register space and visible stages.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_STATIC_SAMPLER_DESC
{
	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_FILTER Filter;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEXTURE_ADDRESS_MODE AddressU;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEXTURE_ADDRESS_MODE AddressV;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEXTURE_ADDRESS_MODE AddressW;

	internal float MipLODBias;

	internal uint MaxAnisotropy;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_COMPARISON_FUNC ComparisonFunc;

	/// <summary>
	/// Unlike a heap sampler's four inline floats, the border here is one fixed enum choice.
	/// </summary>
	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_STATIC_BORDER_COLOR BorderColor;

	internal float MinLOD;

	internal float MaxLOD;

	internal uint ShaderRegister;

	internal uint RegisterSpace;

	/// <summary>
	/// When zero-initialized this is ALL, so every stage sees the sampler.
	/// </summary>
	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_SHADER_VISIBILITY ShaderVisibility;
}
