namespace Zenrizo.Core.Settings;

/// <summary>
/// Window section; null WindowBounds lets the window open at its default place and size.
/// </summary>
internal sealed record class UiSettings
{
    public SettingsRectangle? WindowBounds { get; set; }
}
