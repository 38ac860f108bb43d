/*
 * Mip tail layout: the two mip counts are bytes, the tile figures 32-bit.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_PACKED_MIP_INFO
{
    internal byte NumStandardMips;

    internal byte NumPackedMips;

    internal uint NumTilesForPackedMips;

    internal uint StartTileIndexInOverallResource;
}
