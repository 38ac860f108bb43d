using System.Runtime.InteropServices;

namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// pResource is a marshalled interface, so this struct is not blittable: pass it with in,
/// never by raw pointer. Type selects the member of Anonymous that is read.
/// </summary>
internal struct D3D12_TEXTURE_COPY_LOCATION
{
    internal ID3D12Resource pResource;

    internal D3D12_TEXTURE_COPY_TYPE Type;

    internal D3D12_TEXTURE_COPY_LOCATION._Anonymous_e__Union Anonymous;

    [StructLayout(LayoutKind.Explicit)]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal D3D12_PLACED_SUBRESOURCE_FOOTPRINT PlacedFootprint;

        [FieldOffset(0)]
        internal uint SubresourceIndex;
    }
}
