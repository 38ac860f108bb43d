/*
 * Rasterizer state read by native code as one block, so the field order is the memory layout and
 * must not change; DepthBias is an int while its clamp and slope factor are floats.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RASTERIZER_DESC
{
    internal D3D12_FILL_MODE FillMode;

    internal D3D12_CULL_MODE CullMode;

    internal BOOL FrontCounterClockwise;

    internal int DepthBias;

    internal float DepthBiasClamp;

    internal float SlopeScaledDepthBias;

    internal BOOL DepthClipEnable;

    internal BOOL MultisampleEnable;

    internal BOOL AntialiasedLineEnable;

    internal uint ForcedSampleCount;

    internal D3D12_CONSERVATIVE_RASTERIZATION_MODE ConservativeRaster;
}
