/*
 * Describes a sampler's filtering, per-axis addressing, LOD range and comparison function for a
 * descriptor heap entry.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_SAMPLER_DESC
{
	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_FILTER Filter;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEXTURE_ADDRESS_MODE AddressU;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEXTURE_ADDRESS_MODE AddressV;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEXTURE_ADDRESS_MODE AddressW;

	/// <summary>
	/// Offset added to the computed mip level before it is clamped to the MinLOD to MaxLOD range.
	/// </summary>
	internal float MipLODBias;

	internal uint MaxAnisotropy;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_COMPARISON_FUNC ComparisonFunc;

	/// <summary>
	/// Four floats stored inline, read only when an address mode samples the border color.
	/// </summary>
	internal global::Windows.Win32.Graphics.Direct3D12.__float_4 BorderColor;

	internal float MinLOD;

	internal float MaxLOD;
}
