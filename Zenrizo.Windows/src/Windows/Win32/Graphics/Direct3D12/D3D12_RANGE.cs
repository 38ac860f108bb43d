namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Byte range [Begin, End); End equal to Begin means no bytes.
/// </summary>
internal struct D3D12_RANGE
{
    internal nuint Begin;

    internal nuint End;
}
