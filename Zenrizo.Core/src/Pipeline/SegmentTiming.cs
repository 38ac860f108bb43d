namespace Zenrizo.Core.Pipeline;

/// <summary>Timing of one segmentation, split by stage.</summary>
internal readonly record struct SegmentTiming(
    TimeSpan Preprocessing,
    TimeSpan Inference,
    TimeSpan Postprocessing,
    bool ReusedMask = false)
{
    /// <summary>Time spent converting the captured frame.</summary>
    public TimeSpan Conversion { get; init; }

    /// <summary>Time spent preparing the mask.</summary>
    public TimeSpan MaskPrepare { get; init; }

    /// <summary>Time spent feathering the mask.</summary>
    public TimeSpan MaskFeather { get; init; }

    /// <summary>The number of mask band rows, or -1 when not measured.</summary>
    public int MaskBandRows { get; init; } = -1;
}
