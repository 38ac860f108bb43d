namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Raw resource pointers; the barrier holds no references.
/// </summary>
internal struct D3D12_RESOURCE_ALIASING_BARRIER_unmanaged
{
    internal unsafe ID3D12Resource_unmanaged* pResourceBefore;

    internal unsafe ID3D12Resource_unmanaged* pResourceAfter;
}
