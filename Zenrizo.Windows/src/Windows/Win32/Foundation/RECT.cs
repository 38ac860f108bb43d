namespace Windows.Win32.Foundation;

/// <summary>
/// Edges in pixels; right and bottom are exclusive, so the width is right - left.
/// </summary>
internal struct RECT
{
    internal int left;

    internal int top;

    internal int right;

    internal int bottom;
}
