namespace Zenrizo.Core.Diagnostics;

/// <summary>
/// Point-in-time distributions for one session diagnostic revision.
/// </summary>
internal readonly record struct SessionLatencyDiagnostics(
    SessionLatencyDistribution Segment,
    SessionLatencyDistribution Compose,
    SessionLatencyDistribution Publish,
    SessionLatencyDistribution AppTotal,
    SessionLatencyDistribution Preprocessing,
    SessionLatencyDistribution Inference,
    SessionLatencyDistribution Postprocessing,
    SessionLatencyDistribution SourceIntervals,
    SessionLatencyDistribution SourceAges);
