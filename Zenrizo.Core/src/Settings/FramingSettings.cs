namespace Zenrizo.Core.Settings;

/// <summary>
/// Framing section; a null Crop leaves the captured frame uncropped.
/// </summary>
internal sealed record class FramingSettings
{
    public SettingsRectangle? Crop { get; set; }
}
