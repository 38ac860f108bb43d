/*
 * Views one 2D texture plane from MostDetailedMip over MipLevels mips.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_TEX2D_SRV
{
    internal uint MostDetailedMip;

    internal uint MipLevels;

    internal uint PlaneSlice;

    internal float ResourceMinLODClamp;
}
