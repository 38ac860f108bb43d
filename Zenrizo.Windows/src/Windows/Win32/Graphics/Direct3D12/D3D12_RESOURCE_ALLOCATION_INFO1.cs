/*
 * Per-resource allocation info: Offset, Alignment and size in bytes.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RESOURCE_ALLOCATION_INFO1
{
    internal ulong Offset;

    internal ulong Alignment;

    internal ulong SizeInBytes;
}
