/*
 * Triangle geometry: index and vertex counts and formats, a 64-bit Transform3x4 address, an
 * IndexBuffer address, and a strided vertex buffer.
 */
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RAYTRACING_GEOMETRY_TRIANGLES_DESC
{
    internal ulong Transform3x4;

    internal DXGI_FORMAT IndexFormat;

    internal DXGI_FORMAT VertexFormat;

    internal uint IndexCount;

    internal uint VertexCount;

    internal ulong IndexBuffer;

    internal D3D12_GPU_VIRTUAL_ADDRESS_AND_STRIDE VertexBuffer;
}
