/*
 * Descriptor heap kinds numbered 0 to 3; NUM_TYPES equals 4, the count of the kinds before it,
 * which fits an array size or a loop bound.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_DESCRIPTOR_HEAP_TYPE : int
{
    D3D12_DESCRIPTOR_HEAP_TYPE_CBV_SRV_UAV = 0,

    D3D12_DESCRIPTOR_HEAP_TYPE_SAMPLER = 1,

    D3D12_DESCRIPTOR_HEAP_TYPE_RTV = 2,

    D3D12_DESCRIPTOR_HEAP_TYPE_DSV = 3,

    D3D12_DESCRIPTOR_HEAP_TYPE_NUM_TYPES = 4,
}
