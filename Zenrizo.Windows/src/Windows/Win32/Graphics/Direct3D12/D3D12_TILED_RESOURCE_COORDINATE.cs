/*
 * Tile X, Y, Z position inside one subresource of a tiled resource.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_TILED_RESOURCE_COORDINATE
{
    internal uint X;

    internal uint Y;

    internal uint Z;

    internal uint Subresource;
}
