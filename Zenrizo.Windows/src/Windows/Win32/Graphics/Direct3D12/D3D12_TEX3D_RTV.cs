/*
 * Renders to WSize depth slices of one mip from FirstWSlice.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_TEX3D_RTV
{
    internal uint MipSlice;

    internal uint FirstWSlice;

    internal uint WSize;
}
