namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Buffers must use ROW_MAJOR; value 0 (UNKNOWN) is for textures only.
/// </summary>
internal enum D3D12_TEXTURE_LAYOUT : int
{
    D3D12_TEXTURE_LAYOUT_ROW_MAJOR = 1,
}
