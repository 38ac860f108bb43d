/*
 * Vertex buffer GPU address, total size, and per-vertex stride in bytes.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_VERTEX_BUFFER_VIEW
{
    internal ulong BufferLocation;

    internal uint SizeInBytes;

    internal uint StrideInBytes;
}
