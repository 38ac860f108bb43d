using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Composition;

namespace Zenrizo.Core.Settings;

/// <summary>
/// User-configured background replacement options.
/// </summary>
/// <param name="Mode">Which backdrop kind to render.</param>
/// <param name="BlurStrength">Controls <see cref="BackgroundMode.Blurred"/>.</param>
/// <param name="PhotoPath">Path to the image used by <see cref="BackgroundMode.Photo"/>.</param>
/// <param name="VideoPath">Path to the video used by <see cref="BackgroundMode.Video"/>.</param>
/// <param name="VideoLoop">Whether the video clip loops.</param>
/// <param name="SolidColour">Hex string used by <see cref="BackgroundMode.Solid"/>.</param>
/// <param name="Scaling">How photo/video frames are scaled to the output resolution.</param>
internal sealed record BackgroundSettings
{
    /// <summary>
    /// Defaults to None, so a newly created settings object leaves the background unchanged.
    /// </summary>
    public BackgroundMode Mode { get; init; } = BackgroundMode.None;
    public int BlurStrength { get; init; } = 50;
    /// <summary>
    /// Null unless set. Mode and path are set independently, so Photo can be selected with no path.
    /// </summary>
    public string? PhotoPath { get; init; }
    public string? VideoPath { get; init; }
    public bool VideoLoop { get; init; } = true;
    public string? SolidColour { get; init; } = "#2A4D69";
    public ScalingMode Scaling { get; init; } = ScalingMode.Fill;
}
