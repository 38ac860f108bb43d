/*
 * Allocation requirements: size in bytes and required alignment of a resource.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RESOURCE_ALLOCATION_INFO
{
    internal ulong SizeInBytes;

    internal ulong Alignment;
}
