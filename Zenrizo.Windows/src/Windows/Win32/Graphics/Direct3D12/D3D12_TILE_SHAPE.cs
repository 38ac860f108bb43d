/*
 * Texel width, height and depth of a single tile.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_TILE_SHAPE
{
    internal uint WidthInTexels;

    internal uint HeightInTexels;

    internal uint DepthInTexels;
}
