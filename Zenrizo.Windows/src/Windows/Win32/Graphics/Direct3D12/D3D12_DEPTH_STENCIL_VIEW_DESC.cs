/*
 * Describes a depth-stencil view: its format, which texture shape it views, its read-only flags,
 * and a union holding the settings for that shape.
 */
using System.Runtime.InteropServices;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_DEPTH_STENCIL_VIEW_DESC
{
    internal DXGI_FORMAT Format;

    internal D3D12_DSV_DIMENSION ViewDimension;

    internal D3D12_DSV_FLAGS Flags;

    internal D3D12_DEPTH_STENCIL_VIEW_DESC._Anonymous_e__Union Anonymous;

    /// <summary>
    /// All six members start at offset zero; fill only the one that matches ViewDimension, such as
    /// Texture2D for a two-dimensional texture, because the others share its bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal D3D12_TEX1D_DSV Texture1D;

        [FieldOffset(0)]
        internal D3D12_TEX1D_ARRAY_DSV Texture1DArray;

        [FieldOffset(0)]
        internal D3D12_TEX2D_DSV Texture2D;

        [FieldOffset(0)]
        internal D3D12_TEX2D_ARRAY_DSV Texture2DArray;

        [FieldOffset(0)]
        internal D3D12_TEX2DMS_DSV Texture2DMS;

        [FieldOffset(0)]
        internal D3D12_TEX2DMS_ARRAY_DSV Texture2DMSArray;
    }
}
