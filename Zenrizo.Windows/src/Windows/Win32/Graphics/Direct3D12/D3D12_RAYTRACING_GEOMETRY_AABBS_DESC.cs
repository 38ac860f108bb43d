/*
 * AABB geometry: AABBCount boxes read from the AABBs address and stride.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RAYTRACING_GEOMETRY_AABBS_DESC
{
    internal ulong AABBCount;

    internal D3D12_GPU_VIRTUAL_ADDRESS_AND_STRIDE AABBs;
}
