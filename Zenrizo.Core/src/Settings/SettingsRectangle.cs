namespace Zenrizo.Core.Settings;

/// <summary>
/// A rectangle in pixels, persisted as <c>{"x","y","width","height"}</c>; used for the framing crop
/// and the window bounds.
/// </summary>
internal sealed record class SettingsRectangle
{
    public int X { get; set; }

    public int Y { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }
}
