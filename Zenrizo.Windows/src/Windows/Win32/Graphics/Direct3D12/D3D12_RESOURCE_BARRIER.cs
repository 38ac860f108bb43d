using System.Runtime.InteropServices;

namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Type selects which member of Anonymous native code reads. The members are the *_unmanaged
/// forms, so the struct stays blittable and an array of it is passed without copying.
/// </summary>
internal struct D3D12_RESOURCE_BARRIER
{
    internal D3D12_RESOURCE_BARRIER_TYPE Type;

    internal D3D12_RESOURCE_BARRIER_FLAGS Flags;

    internal D3D12_RESOURCE_BARRIER._Anonymous_e__Union Anonymous;

    [StructLayout(LayoutKind.Explicit)]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal D3D12_RESOURCE_TRANSITION_BARRIER_unmanaged Transition;

        [FieldOffset(0)]
        internal D3D12_RESOURCE_ALIASING_BARRIER_unmanaged Aliasing;

        [FieldOffset(0)]
        internal D3D12_RESOURCE_UAV_BARRIER_unmanaged UAV;
    }
}
