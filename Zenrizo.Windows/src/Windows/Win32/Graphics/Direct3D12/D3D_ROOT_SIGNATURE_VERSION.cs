namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Version 1 (same value as 1_0) is the form D3D12SerializeRootSignature writes.
/// </summary>
internal enum D3D_ROOT_SIGNATURE_VERSION : int
{
    D3D_ROOT_SIGNATURE_VERSION_1 = 1,
}
