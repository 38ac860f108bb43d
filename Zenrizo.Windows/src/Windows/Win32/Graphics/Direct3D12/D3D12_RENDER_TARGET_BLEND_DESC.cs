/*
 * Blend settings for one render target, read by native code in this field order; SrcBlend,
 * DestBlend and BlendOp govern color, their Alpha twins govern alpha, and a write mask of 15
 * (1+2+4+8) keeps all channels.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RENDER_TARGET_BLEND_DESC
{
    internal BOOL BlendEnable;

    internal BOOL LogicOpEnable;

    internal D3D12_BLEND SrcBlend;

    internal D3D12_BLEND DestBlend;

    internal D3D12_BLEND_OP BlendOp;

    internal D3D12_BLEND SrcBlendAlpha;

    internal D3D12_BLEND DestBlendAlpha;

    internal D3D12_BLEND_OP BlendOpAlpha;

    internal D3D12_LOGIC_OP LogicOp;

    /// <summary>
    /// One bit per channel: 1 red, 2 green, 4 blue, 8 alpha.
    /// </summary>
    internal byte RenderTargetWriteMask;
}
