namespace Zenrizo.Core.Settings;

/// <summary>
/// A saved preset; its background has the shape of the top-level background.
/// </summary>
internal sealed record class PresetSettings
{
    public BackgroundSettings? Background { get; set; } = new();
}
