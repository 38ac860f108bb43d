namespace Zenrizo.Core.Settings;

/// <summary>How the camera's capture mode is chosen.</summary>
internal enum CaptureModeSelection
{
    /// <summary>The best mode the camera offers is picked on each start.</summary>
    Automatic,

    /// <summary>The saved <see cref="CameraSettings.CaptureMode"/> is used.</summary>
    Manual,
}
