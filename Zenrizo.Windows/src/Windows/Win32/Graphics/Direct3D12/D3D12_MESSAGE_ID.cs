namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Debug-layer message identifiers. The native list has about a thousand values and no line
/// names one, so only the type is declared; values pass through unchanged.
/// </summary>
internal enum D3D12_MESSAGE_ID : int
{
}
