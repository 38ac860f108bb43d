/*
 * Inputs for building a ray-tracing acceleration structure: its kind, build flags, a count of
 * descriptions and how they are laid out. After these comes one shared slot whose meaning depends
 * on Type and DescsLayout.
 */
using System.Runtime.InteropServices;

namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_BUILD_RAYTRACING_ACCELERATION_STRUCTURE_INPUTS
{
    internal D3D12_RAYTRACING_ACCELERATION_STRUCTURE_TYPE Type;

    internal D3D12_RAYTRACING_ACCELERATION_STRUCTURE_BUILD_FLAGS Flags;

    internal uint NumDescs;

    internal D3D12_ELEMENTS_LAYOUT DescsLayout;

    internal D3D12_BUILD_RAYTRACING_ACCELERATION_STRUCTURE_INPUTS._Anonymous_e__Union Anonymous;

    /// <summary>
    /// All four fields start at offset zero, so writing one overwrites the others; read back only
    /// the one that matches Type and DescsLayout.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal ulong InstanceDescs;

        [FieldOffset(0)]
        internal unsafe D3D12_RAYTRACING_GEOMETRY_DESC* pGeometryDescs;

        [FieldOffset(0)]
        internal unsafe D3D12_RAYTRACING_GEOMETRY_DESC** ppGeometryDescs;

        [FieldOffset(0)]
        internal unsafe D3D12_RAYTRACING_OPACITY_MICROMAP_ARRAY_DESC* pOpacityMicromapArrayDesc;
    }
}
