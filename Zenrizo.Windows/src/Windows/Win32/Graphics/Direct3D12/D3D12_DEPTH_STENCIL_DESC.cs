/*
 * Depth and stencil test state: depth on or off, its write mask and comparison, stencil on or off
 * with eight-bit read and write masks, then separate stencil operations for front-facing and
 * back-facing triangles.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_DEPTH_STENCIL_DESC
{
    internal BOOL DepthEnable;

    internal D3D12_DEPTH_WRITE_MASK DepthWriteMask;

    internal D3D12_COMPARISON_FUNC DepthFunc;

    internal BOOL StencilEnable;

    internal byte StencilReadMask;

    internal byte StencilWriteMask;

    internal D3D12_DEPTH_STENCILOP_DESC FrontFace;

    internal D3D12_DEPTH_STENCILOP_DESC BackFace;
}
