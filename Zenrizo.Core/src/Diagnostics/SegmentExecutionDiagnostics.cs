namespace Zenrizo.Core.Diagnostics;

// Runtime evidence that segment scheduling held for these frames.
// Counts are kind-bucketed — not per-label — so the payload stays
// constant-size: a nested pipeline yields more labels but no more cardinality.
//
// The *Window* fields answer the question "which cores" over a short
// reporting window. The *Session* fields are cumulative so a teardown record
// shows scheduling held across the whole session, not just the last window.
internal readonly record struct SegmentExecutionDiagnostics(
    long WindowPerformanceCoreFrames,
    long WindowEfficiencyCoreFrames,
    long WindowUnknownCoreFrames,
    string WindowProcessors,
    int LastProcessor,
    double WindowBandRowsMean,
    int WindowBandRowsMax,
    long SessionPerformanceCoreFrames,
    long SessionEfficiencyCoreFrames,
    long SessionUnknownCoreFrames,
    string SessionProcessors);
