using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_TILE_REGION_SIZE
{
    internal uint NumTiles;

    /// <summary>
    /// When false only NumTiles is read; Width, Height and Depth apply when it is true.
    /// </summary>
    internal BOOL UseBox;

    internal uint Width;

    internal ushort Height;

    internal ushort Depth;
}
