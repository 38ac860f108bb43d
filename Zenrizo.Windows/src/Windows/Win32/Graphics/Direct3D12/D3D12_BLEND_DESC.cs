/*
 * Blend state for Direct3D 12: the alpha-to-coverage and independent-blend switches, then a fixed
 * block of per-render-target blend settings.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_BLEND_DESC
{
    internal BOOL AlphaToCoverageEnable;

    internal BOOL IndependentBlendEnable;

    internal __D3D12_RENDER_TARGET_BLEND_DESC_8 RenderTarget;
}
