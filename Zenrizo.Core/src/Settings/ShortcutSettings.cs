namespace Zenrizo.Core.Settings;

/// <summary>
/// Global shortcut chords such as <c>"Ctrl+Shift+F5"</c>; null means no shortcut is bound.
/// </summary>
internal sealed record class ShortcutSettings
{
    /// <summary>Pauses recording, or resumes it when paused.</summary>
    public string? ToggleRecordingPause { get; set; }
}
