/*
 * Query heap settings: heap type, query Count and a node mask.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_QUERY_HEAP_DESC
{
    internal D3D12_QUERY_HEAP_TYPE Type;

    internal uint Count;

    internal uint NodeMask;
}
