/*
 * Viewport rectangle as floats, plus the depth range MinDepth to MaxDepth.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_VIEWPORT
{
    internal float TopLeftX;

    internal float TopLeftY;

    internal float Width;

    internal float Height;

    internal float MinDepth;

    internal float MaxDepth;
}
