/*
 * Names by raw pointer the resource a UAV barrier covers; copying the struct copies the address
 * and adds no COM reference.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_RESOURCE_UAV_BARRIER_unmanaged
{
	internal unsafe global::Windows.Win32.Graphics.Direct3D12.ID3D12Resource_unmanaged* pResource;
}
