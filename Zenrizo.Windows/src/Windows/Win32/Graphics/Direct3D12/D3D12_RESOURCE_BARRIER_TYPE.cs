namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Selects the member of D3D12_RESOURCE_BARRIER.Anonymous that native code reads.
/// </summary>
internal enum D3D12_RESOURCE_BARRIER_TYPE : int
{
    D3D12_RESOURCE_BARRIER_TYPE_TRANSITION = 0,

    /// <summary>
    /// Value 1 is the aliasing barrier, which no line records.
    /// </summary>
    D3D12_RESOURCE_BARRIER_TYPE_UAV = 2,
}
