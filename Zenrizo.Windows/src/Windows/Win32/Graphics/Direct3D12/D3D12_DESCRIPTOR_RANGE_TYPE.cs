/*
 * Kinds of descriptor range; the numbers differ from D3D12_DESCRIPTOR_HEAP_TYPE (sampler is 3 here
 * but 1 there), so the two enums cannot be cast into each other.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_DESCRIPTOR_RANGE_TYPE : int
{
    D3D12_DESCRIPTOR_RANGE_TYPE_SRV = 0,

    D3D12_DESCRIPTOR_RANGE_TYPE_UAV = 1,

    D3D12_DESCRIPTOR_RANGE_TYPE_CBV = 2,

    D3D12_DESCRIPTOR_RANGE_TYPE_SAMPLER = 3,
}
