namespace Zenrizo.Core.Pipeline;

/// <summary>
/// Drops map to PipelineMetrics event kinds as 3 + stage and latencies to slot stage - 1, so the
/// values are fixed; AppTotal has latencies but no drops, Capture and Output drops but no latencies.
/// </summary>
internal enum PipelineStage
{
    Capture = 0,
    Segment = 1,
    Compose = 2,
    Publish = 3,
    AppTotal = 4,
    Output = 5
}
