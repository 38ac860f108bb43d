namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Selects the data structure CheckFeatureSupport fills; no line names a value.
/// </summary>
internal enum D3D12_FEATURE : int
{
}
