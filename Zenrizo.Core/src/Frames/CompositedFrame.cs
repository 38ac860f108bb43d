namespace Zenrizo.Core.Frames;

/// <summary>
/// Pooled composited frame lease, output and composition path. Its dimensions and stride
/// come from its output profile.
/// </summary>
internal sealed class CompositedFrame : PooledFrame<CompositedFrame>
{
    internal CompositedFrame(OutputProfile profile)
    {
        ArgumentNullException.ThrowIfNull(profile);
        Profile = profile;
        Pixels = new PixelBuffer(profile.Stride, profile.Height);
    }

    internal OutputProfile Profile { get; }
    internal PixelBuffer Pixels { get; }
    internal FrameFormat Format => FrameFormat.Bgra32TopDown;
    internal long CaptureTimestamp { get; set; }
    /// <summary>
    /// Settable, because a pooled lease is reused and these flags must be reset by each producer.
    /// </summary>
    internal bool IsPlaceholder { get; set; }
    internal bool IsMirrored { get; set; }
}
