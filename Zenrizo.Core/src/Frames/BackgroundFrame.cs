using System.Threading;

namespace Zenrizo.Core.Frames;

/// <summary>
/// One slot of the composition stage's single-frame background policy: either the brought-forward
/// background of <see cref="EffectKind.ImageBackground"/> (one afterimage slot per pipeline) or
/// the shared <see cref="Blur"/> placeholder reused by
/// <see cref="EffectKind.ComputationalBackgroundBlur"/>.
/// </summary>
/// <remarks>
/// The blur placeholder has no <see cref="Pixels"/>: they stay <see langword="null"/>.
/// </remarks>
internal sealed class BackgroundFrame : PooledFrame<BackgroundFrame>
{
    /// <summary>
    /// Shared across all instances, so content ids are unique for the whole process and never zero
    /// once marked.
    /// </summary>
    private static long s_nextContentId;

    /// <summary>Builds the pixel-free blur placeholder.</summary>
    private BackgroundFrame()
    {
    }

    internal BackgroundFrame(OutputProfile profile)
    {
        ArgumentNullException.ThrowIfNull(profile);
        Profile = profile;
        Pixels = new PixelBuffer(profile.Stride, profile.Height);
    }

    /// <summary>Whether this slot is the texture-free blur placeholder.</summary>
    internal bool IsBlur => Pixels is null;

    /// <summary>Written once after the pixels are final and immutable jointly with them until a valid replacement is published.</summary>
    internal long ImmutableContentId { get; private set; }

    /// <summary>Call once after every byte has been decoded by the sole producer.</summary>
    internal void MarkImmutable() => ImmutableContentId = Interlocked.Increment(ref s_nextContentId);

    internal OutputProfile Profile { get; }

    internal PixelBuffer? Pixels { get; }

    /// <summary>
    /// A single shared instance; it has no owner pool until bound, and Return on it is a no-op
    /// while unbound.
    /// </summary>
    internal static BackgroundFrame Blur { get; } = new();
}
