/*
 * Stencil actions for one triangle face: what to do when the stencil test fails, when the depth
 * test fails, and when both pass, plus the comparison used.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_DEPTH_STENCILOP_DESC
{
    internal D3D12_STENCIL_OP StencilFailOp;

    internal D3D12_STENCIL_OP StencilDepthFailOp;

    internal D3D12_STENCIL_OP StencilPassOp;

    internal D3D12_COMPARISON_FUNC StencilFunc;
}
