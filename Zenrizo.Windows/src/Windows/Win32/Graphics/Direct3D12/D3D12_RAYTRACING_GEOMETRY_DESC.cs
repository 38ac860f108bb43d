/*
 * One ray-tracing geometry in one of three forms, with Flags beside it.
 */
using System.Runtime.InteropServices;

namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Type selects the member of Anonymous that is read.
/// </summary>
internal struct D3D12_RAYTRACING_GEOMETRY_DESC
{
    internal D3D12_RAYTRACING_GEOMETRY_TYPE Type;

    internal D3D12_RAYTRACING_GEOMETRY_FLAGS Flags;

    internal D3D12_RAYTRACING_GEOMETRY_DESC._Anonymous_e__Union Anonymous;

    /// <summary>
    /// Members overlap at offset 0: the union takes the largest member's size, and writing one
    /// overwrites the others.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal D3D12_RAYTRACING_GEOMETRY_TRIANGLES_DESC Triangles;

        [FieldOffset(0)]
        internal D3D12_RAYTRACING_GEOMETRY_AABBS_DESC AABBs;

        [FieldOffset(0)]
        internal D3D12_RAYTRACING_GEOMETRY_OMM_TRIANGLES_DESC OmmTriangles;
    }
}
