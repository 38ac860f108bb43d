namespace Zenrizo.Core.Diagnostics;

/// <summary>Drops per <see cref="PipelineDropCause"/>, in the order of its values 1 to 7.</summary>
internal readonly record struct DropCauseCounts(
    long CaptureDecimated,
    long CapturePoolExhausted,
    long CaptureFramingFailed,
    long SegmentInputDisplaced,
    long ComposeInputDisplaced,
    long MaskPoolExhausted,
    long CompositedPoolExhausted);
