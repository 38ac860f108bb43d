using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Pipeline;

/// <summary>
/// Produces a person mask from one captured frame under bounded work.
/// <para><see cref="TrySegment"/> either completes all three segmentation stages or fails with a
/// typed <see cref="ZenrizoError"/> (inference failure, stuck recovery, inference cancellation);
/// a laggy-but-alive segmenter stays Segmenting and the pipeline reuses the previous mask.</para>
/// </summary>
internal interface ISegmenter : IDisposable
{
    /// <summary>The execution provider selected on this machine at initialization.</summary>
    string ExecutionProviderName { get; }

    /// <summary>
    /// The broad execution device selected at initialization.
    /// <para>GPU does not imply that every operator was assigned successfully; Microsoft.ML.OnnxRuntime
    /// still owns operator-support fallback. The default returns the default device value for
    /// fixtures that do not configure a concrete segmenter.</para>
    /// </summary>
    public InferenceDevice Device => default;

    /// <summary>Timing of the most recent segmentation, when the backend measures it.</summary>
    public SegmentTiming? LastTiming => null;

    /// <summary>Loads the provider-selected model for the requested tier.</summary>
    void Initialize(InferenceTier tier);

    /// <summary>Selects the tier used by subsequent inference.</summary>
    void SetTier(InferenceTier tier);

    /// <summary>Segments <paramref name="frame"/> into <paramref name="destination"/>.</summary>
    SegmentResult TrySegment(CapturedFrame frame, PersonMask destination);

    /// <summary>
    /// Publishes the latest confirmed mask into <paramref name="destination"/> without inference.
    /// <para>This exists only for the expired composition-input budget, so one frame is
    /// still composed while the live age budget keeps the previous mask fresh. It never runs the
    /// model and never mutates the returned mask.</para>
    /// </summary>
    SegmentResult ReusePreviousMask(CapturedFrame frame, PersonMask destination);
}
