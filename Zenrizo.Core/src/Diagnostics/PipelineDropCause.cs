namespace Zenrizo.Core.Diagnostics;

/// <summary>
/// Why a frame was dropped. Unspecified (0) means no cause and is never counted; 1 to 7 index the
/// cause counters in the order of <see cref="DropCauseCounts"/>.
/// </summary>
internal enum PipelineDropCause
{
    Unspecified = 0,
    CaptureDecimated = 1,
    CapturePoolExhausted = 2,
    CaptureFramingFailed = 3,
    SegmentInputDisplaced = 4,
    ComposeInputDisplaced = 5,
    MaskPoolExhausted = 6,
    CompositedPoolExhausted = 7
}
