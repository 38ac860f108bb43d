/*
 * Shader view of a 3D texture's mip range with LOD clamp.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_TEX3D_SRV
{
    internal uint MostDetailedMip;

    internal uint MipLevels;

    internal float ResourceMinLODClamp;
}
