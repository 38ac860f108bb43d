using Zenrizo.Core.Composition;
using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Pipeline;

/// <summary>
/// Immutable configuration of one run; PipelineRunContext normalises it (Tier is copied into
/// Composition, output mirroring is off while the feed is replaced).
/// </summary>
/// <param name="ConsecutiveFailureThreshold">Transient segmentation or composition failures in a
/// row after which the run faults.</param>
internal sealed record PipelineOptions(
    CaptureRequest CaptureRequest,
    CompositionSettings Composition,
    InferenceTier Tier = InferenceTier.Quality,
    bool FeedReplaced = false,
    int ConsecutiveFailureThreshold = PipelineOptions.DefaultConsecutiveFailureThreshold)
{
    /// <summary>One second of failures at 30 fps.</summary>
    internal const int DefaultConsecutiveFailureThreshold = 30;
}
