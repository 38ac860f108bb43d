using Zenrizo.Core.Composition;
using SkiaSharp;

namespace Zenrizo.Core.Backgrounds;

/// <summary>How a session should source its backdrops.</summary>
internal sealed record BackgroundRequest(
    BackgroundMode Mode,
    string? Path = null,
    SKColor? Colour = null,
    ScalingMode Scaling = ScalingMode.Fill,
    bool Loop = true,
    bool Feed = false);
