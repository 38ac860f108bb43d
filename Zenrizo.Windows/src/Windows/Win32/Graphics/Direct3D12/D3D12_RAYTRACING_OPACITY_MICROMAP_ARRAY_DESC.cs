/*
 * pOmmHistogram is a raw pointer to NumOmmHistogramEntries entries; the input buffer and
 * per-micromap descriptions are GPU addresses.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RAYTRACING_OPACITY_MICROMAP_ARRAY_DESC
{
    internal uint NumOmmHistogramEntries;

    internal unsafe D3D12_RAYTRACING_OPACITY_MICROMAP_HISTOGRAM_ENTRY* pOmmHistogram;

    internal ulong InputBuffer;

    internal D3D12_GPU_VIRTUAL_ADDRESS_AND_STRIDE PerOmmDescs;
}
