/*
 * Two raw pointers native code follows, so their targets must outlive the call.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RAYTRACING_GEOMETRY_OMM_TRIANGLES_DESC
{
    internal unsafe D3D12_RAYTRACING_GEOMETRY_TRIANGLES_DESC* pTriangles;

    internal unsafe D3D12_RAYTRACING_GEOMETRY_OMM_LINKAGE_DESC* pOmmLinkage;
}
