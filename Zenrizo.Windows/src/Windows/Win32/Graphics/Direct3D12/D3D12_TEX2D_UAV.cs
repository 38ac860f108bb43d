/*
 * Unordered access to one mip slice and plane of a 2D texture.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_TEX2D_UAV
{
    internal uint MipSlice;

    internal uint PlaneSlice;
}
