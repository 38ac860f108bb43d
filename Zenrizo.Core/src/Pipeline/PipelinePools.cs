using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Pipeline;

/// <summary>
/// The fixed-capacity frame pools of one run, sized as ModeValidation.EstimateStorage budgets them:
/// five captured frames, four masks (raw and final plane each) and three composited frames.
/// </summary>
internal sealed class PipelinePools
{
    internal const int CapturedCapacity = 5;
    internal const int MaskCapacity = 4;
    internal const int CompositedCapacity = 3;

    internal PipelinePools(OutputProfile profile)
    {
        ArgumentNullException.ThrowIfNull(profile);
        Captured = new(CapturedCapacity, () => new CapturedFrame(profile.Width, profile.Height));
        Masks = new(MaskCapacity, () => new PersonMask(profile.Width, profile.Height));
        Composited = new(CompositedCapacity, () => new CompositedFrame(profile));
    }

    internal FramePool<CapturedFrame> Captured { get; }
    internal FramePool<PersonMask> Masks { get; }
    internal FramePool<CompositedFrame> Composited { get; }
}
