namespace Zenrizo.Core.Pipeline;

internal enum SegmentResult
{
    Success,
    /// <summary>This frame failed; later frames may succeed. Repeated failures fault the run.</summary>
    TransientFailure,
    /// <summary>The segmenter cannot continue; the run faults at once.</summary>
    FatalFailure
}
