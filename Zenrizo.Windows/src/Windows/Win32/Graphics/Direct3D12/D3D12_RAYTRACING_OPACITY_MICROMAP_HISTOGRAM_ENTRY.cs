/*
 * One histogram bucket: Count micromaps sharing a subdivision level and format.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RAYTRACING_OPACITY_MICROMAP_HISTOGRAM_ENTRY
{
    internal uint Count;

    internal uint SubdivisionLevel;

    internal D3D12_RAYTRACING_OPACITY_MICROMAP_FORMAT Format;
}
