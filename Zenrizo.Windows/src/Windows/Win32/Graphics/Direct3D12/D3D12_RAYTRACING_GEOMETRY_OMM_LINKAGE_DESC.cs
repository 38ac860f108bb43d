/*
 * Links triangles to an opacity micromap array via an index buffer, its format, a base location
 * and address.
 */
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RAYTRACING_GEOMETRY_OMM_LINKAGE_DESC
{
    internal D3D12_GPU_VIRTUAL_ADDRESS_AND_STRIDE OpacityMicromapIndexBuffer;

    internal DXGI_FORMAT OpacityMicromapIndexFormat;

    internal uint OpacityMicromapBaseLocation;

    internal ulong OpacityMicromapArray;
}
