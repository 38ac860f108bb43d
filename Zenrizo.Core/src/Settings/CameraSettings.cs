/*
 * Camera choice and capture-mode state, where CachedModes starts as an empty list that
 * AppSettings.DeepClone copies.
 */
namespace Zenrizo.Core.Settings;

internal sealed record class CameraSettings
{
    public string? DeviceId { get; set; }

    public bool AutoResume { get; set; } = true;

    public Frames.ColorCaptureMode? CaptureMode { get; set; }

    public List<Frames.ColorCaptureMode>? CachedModes { get; set; } = [];

    public CaptureModeSelection ModeSelection { get; set; }
}
