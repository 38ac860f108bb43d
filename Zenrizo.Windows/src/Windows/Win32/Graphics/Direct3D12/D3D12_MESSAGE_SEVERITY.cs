namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Lower values are more severe: corruption first, then error.
/// </summary>
internal enum D3D12_MESSAGE_SEVERITY : int
{
    D3D12_MESSAGE_SEVERITY_CORRUPTION = 0,

    D3D12_MESSAGE_SEVERITY_ERROR = 1,
}
