/*
 * Describes an unordered access view: Format plus one dimension-specific payload, covering
 * buffers, 1D, 2D, multisampled and 3D textures, their arrays, and a byte-offset buffer form.
 */
using System.Runtime.InteropServices;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// ViewDimension selects the member of Anonymous that is read.
/// </summary>
internal struct D3D12_UNORDERED_ACCESS_VIEW_DESC
{
    internal DXGI_FORMAT Format;

    internal D3D12_UAV_DIMENSION ViewDimension;

    internal D3D12_UNORDERED_ACCESS_VIEW_DESC._Anonymous_e__Union Anonymous;

    /// <summary>
    /// Nine members overlap at offset 0, so the union is sized to the largest of them and writing
    /// one member overwrites the bytes of all the others.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal D3D12_BUFFER_UAV Buffer;

        [FieldOffset(0)]
        internal D3D12_TEX1D_UAV Texture1D;

        [FieldOffset(0)]
        internal D3D12_TEX1D_ARRAY_UAV Texture1DArray;

        [FieldOffset(0)]
        internal D3D12_TEX2D_UAV Texture2D;

        [FieldOffset(0)]
        internal D3D12_TEX2D_ARRAY_UAV Texture2DArray;

        [FieldOffset(0)]
        internal D3D12_TEX2DMS_UAV Texture2DMS;

        [FieldOffset(0)]
        internal D3D12_TEX2DMS_ARRAY_UAV Texture2DMSArray;

        [FieldOffset(0)]
        internal D3D12_TEX3D_UAV Texture3D;

        [FieldOffset(0)]
        internal D3D12_BUFFER_UAV_BYTE_OFFSET BufferByteOffset;
    }
}
