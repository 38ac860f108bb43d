/*
 * Cube-array view: NumCubes cubes starting at face First2DArrayFace, over a mip range.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_TEXCUBE_ARRAY_SRV
{
    internal uint MostDetailedMip;

    internal uint MipLevels;

    internal uint First2DArrayFace;

    internal uint NumCubes;

    internal float ResourceMinLODClamp;
}
