/*
 * Describes a render target view: Format plus a dimension-specific payload for buffers, 1D, 2D,
 * multisampled and 3D textures and their arrays.
 */
using System.Runtime.InteropServices;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// ViewDimension selects the member of Anonymous that is read.
/// </summary>
internal struct D3D12_RENDER_TARGET_VIEW_DESC
{
    internal DXGI_FORMAT Format;

    internal D3D12_RTV_DIMENSION ViewDimension;

    internal D3D12_RENDER_TARGET_VIEW_DESC._Anonymous_e__Union Anonymous;

    /// <summary>
    /// All members share offset 0; the union is as big as its largest member, and filling one
    /// member overwrites the bytes of every other.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal D3D12_BUFFER_RTV Buffer;

        [FieldOffset(0)]
        internal D3D12_TEX1D_RTV Texture1D;

        [FieldOffset(0)]
        internal D3D12_TEX1D_ARRAY_RTV Texture1DArray;

        [FieldOffset(0)]
        internal D3D12_TEX2D_RTV Texture2D;

        [FieldOffset(0)]
        internal D3D12_TEX2D_ARRAY_RTV Texture2DArray;

        [FieldOffset(0)]
        internal D3D12_TEX2DMS_RTV Texture2DMS;

        [FieldOffset(0)]
        internal D3D12_TEX2DMS_ARRAY_RTV Texture2DMSArray;

        [FieldOffset(0)]
        internal D3D12_TEX3D_RTV Texture3D;
    }
}
