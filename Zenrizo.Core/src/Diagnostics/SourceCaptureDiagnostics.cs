/*
 * Holds diagnostic snapshots as readonly record structs, so they compare by value and are copied
 * on assignment.
 */
namespace Zenrizo.Core.Diagnostics;

internal readonly record struct SourceCaptureDiagnostics(
    long WindowCallbacks,
    long WindowBitmapMissing,
    long WindowTimestampMissing,
    long WindowTimestampInvalid,
    LatencyPercentiles DeviceIntervals,
    LatencyPercentiles CallbackAges,
    long SessionCallbacks,
    long SessionBitmapMissing,
    long SessionTimestampMissing,
    long SessionTimestampInvalid,
    long SessionIntervalSamples,
    long SessionAgeSamples,
    double SessionMeanIntervalMilliseconds,
    double SessionMeanAgeMilliseconds);

internal readonly record struct SegmentDetailDiagnostics(
    LatencyPercentiles Preprocessing,
    LatencyPercentiles Inference,
    LatencyPercentiles Postprocessing,
    long WindowMaskReuses,
    long SessionMaskReuses)
{
    /// <summary>
    /// These init-only properties are not constructor parameters, so they keep their default value
    /// unless set with an object initializer or a with expression.
    /// </summary>
    public LatencyPercentiles Conversion { get; init; }
    public LatencyPercentiles MaskPrepare { get; init; }
    public LatencyPercentiles MaskFeather { get; init; }
}
