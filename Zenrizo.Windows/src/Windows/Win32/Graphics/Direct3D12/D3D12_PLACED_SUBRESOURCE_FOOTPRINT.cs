/*
 * Pairs a subresource footprint with the 64-bit Offset where it is placed.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_PLACED_SUBRESOURCE_FOOTPRINT
{
    internal ulong Offset;

    internal D3D12_SUBRESOURCE_FOOTPRINT Footprint;
}
