/*
 * Holds one snapshot of pipeline metrics and renders it as a single log line of space-separated
 * key=value pairs. The metrics cover frame rates, per-stage drops, latency percentiles, capture
 * source counters, segmentation and composition details, and optional whole-session totals. The
 * positional values carry the core counters; the init-only properties carry the rest and are
 * filled in by whoever builds the snapshot. ToLogLine joins eight private section builders in a
 * fixed order, so the keys appear in a stable sequence.
 */
using System.Globalization;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Diagnostics;

/// <summary>
/// Being a record, two snapshots with the same values compare equal. Tier and BackgroundHealth.Kind
/// are written by their names, not their numeric values.
/// </summary>
internal sealed record MetricsSnapshot(
    double DeliveredFps,
    StageDropCounts Drops,
    LatencyPercentiles Segment,
    LatencyPercentiles Compose,
    LatencyPercentiles Publish,
    LatencyPercentiles AppTotal,
    long SegmentationFailures,
    long BackgroundHealthTransitions,
    BackgroundHealth BackgroundHealth,
    InferenceTier Tier,
    string ExecutionProvider,
    long SampleOverruns)
{
    public CompositionExecution CompositionExecution { get; init; }
    public InferenceDevice InferenceDevice { get; init; }
    public ThreadPlacementStatus SegmentThreadPlacement { get; init; }
    public ThreadPlacementStatus ComposeThreadPlacement { get; init; }
    public double LivePublishedFps { get; init; }
    public double PlaceholderPublishedFps { get; init; }
    public double ComposedFps { get; init; }
    public long CaptureArrivals { get; init; }
    public long CompositionFailures { get; init; }
    public DropCauseCounts DropCauses { get; init; }
    /// <summary>
    /// Null when no session data is attached; every session.* field read through it then prints as
    /// an empty value, as in "session.drops.capture=".
    /// </summary>
    public MetricsSessionTotals? SessionTotals { get; init; }
    public SessionLatencyDiagnostics SessionLatencies { get; init; }
    /// <summary>
    /// Appended raw after the session.app_total.bins key in SessionLatencyLogLine, so an unset
    /// snapshot logs "session.app_total.bins=NotMeasured".
    /// </summary>
    public string AppTotalHistogramBins { get; init; } = "NotMeasured";
    public SourceCaptureDiagnostics SourceCapture { get; init; }
    public SegmentDetailDiagnostics SegmentDetails { get; init; }
    public SegmentExecutionDiagnostics SegmentExecution { get; init; }

    /// <summary>
    /// HistoricalLogLine must stay first because it is the only section that does not begin with a
    /// space. Every other section starts with " " so plain concatenation keeps the pairs separated,
    /// and a new section must follow that rule.
    /// </summary>
    public string ToLogLine()
        => HistoricalLogLine() + DetailedLogLine()
        + SessionStageLogLine() + SourceLogLine()
        + SegmentDetailLogLine() + SegmentExecutionLogLine()
        + CompositionLogLine() + SessionLatencyLogLine();

    /// <summary>
    /// Reports the per-window CPU core-type frame counts next to their session totals, which use
    /// the same names under a session. prefix.
    /// </summary>
    private string SegmentExecutionLogLine()
        => string.Create(
            CultureInfo.InvariantCulture,
            $" segment.conversion.p95_ms={SegmentDetails.Conversion.P95Milliseconds:F2}"
            + $" segment.mask_prepare.p95_ms={SegmentDetails.MaskPrepare.P95Milliseconds:F2}"
            + $" segment.mask_feather.p95_ms={SegmentDetails.MaskFeather.P95Milliseconds:F2}"
            + $" segment.band_rows.mean={SegmentExecution.WindowBandRowsMean:F0}"
            + $" segment.band_rows.max={SegmentExecution.WindowBandRowsMax}"
            + $" segment.cpu.performance={SegmentExecution.WindowPerformanceCoreFrames}"
            + $" segment.cpu.efficiency={SegmentExecution.WindowEfficiencyCoreFrames}"
            + $" segment.cpu.unknown={SegmentExecution.WindowUnknownCoreFrames}"
            + $" segment.cpu.processors={SegmentExecution.WindowProcessors}"
            + $" segment.cpu.last={SegmentExecution.LastProcessor}"
            + $" session.segment.cpu.performance={SegmentExecution.SessionPerformanceCoreFrames}"
            + $" session.segment.cpu.efficiency={SegmentExecution.SessionEfficiencyCoreFrames}"
            + $" session.segment.cpu.unknown={SegmentExecution.SessionUnknownCoreFrames}"
            + $" session.segment.cpu.processors={SegmentExecution.SessionProcessors}");

    /// <summary>
    /// Builds twelve fragments and joins them once with string.Concat, instead of chaining more +
    /// operations.
    /// </summary>
    private string SessionLatencyLogLine()
    {
        string[] parts = new string[12];
        // The histogram bucket width and upper bound are static values shared by every snapshot.
        // The id, elapsed ticks and overrun counts come from SessionTotals and are empty when it
        // is null. The id uses the :D format, which is hyphenated digits with no braces.
        parts[0] = string.Create(
            CultureInfo.InvariantCulture,
            $" session.id={SessionTotals?.SessionId:D}"
            + $" session.elapsed_ticks={SessionTotals?.ElapsedTicks}"
            + $" session.event_sample_overruns={SessionTotals?.EventSampleOverruns}"
            + $" session.latency_sample_overruns={SessionTotals?.LatencySampleOverruns}"
            + $" session.sample_overruns={SessionTotals?.SampleOverruns}"
            + $" session.histogram.bucket_width_ms={SessionLatencyHistogram.BucketWidthMilliseconds:F1}"
            + $" session.histogram.upper_bound_ms={SessionLatencyHistogram.UpperBoundMilliseconds:F1}");
        // Each distribution writes five keys with its name between session. and the field, so
        // "segment.preprocess" yields keys like session.segment.preprocess.p95_ms.
        parts[1] = DistributionLogLine("segment", SessionLatencies.Segment);
        parts[2] = DistributionLogLine("compose", SessionLatencies.Compose);
        parts[3] = DistributionLogLine("publish", SessionLatencies.Publish);
        parts[4] = DistributionLogLine("app_total", SessionLatencies.AppTotal);
        parts[5] = DistributionLogLine("segment.preprocess", SessionLatencies.Preprocessing);
        parts[6] = DistributionLogLine("segment.inference", SessionLatencies.Inference);
        parts[7] = DistributionLogLine("segment.postprocess", SessionLatencies.Postprocessing);
        parts[8] = DistributionLogLine("source.interval", SessionLatencies.SourceIntervals);
        parts[9] = DistributionLogLine("source.callback_age", SessionLatencies.SourceAges);
        // The bins string is not formatted here; it is emitted exactly as stored, after this key.
        parts[10] = " session.app_total.bins=";
        parts[11] = AppTotalHistogramBins;
        return string.Concat(parts);
    }

    /// <summary>
    /// Unlike the window percentiles elsewhere, these may be unmeasured. Percentile writes
    /// "NotMeasured" for them, while the sample and above-range counts are always printed.
    /// </summary>
    private static string DistributionLogLine(
        string name,
        SessionLatencyDistribution value)
        => string.Create(
            CultureInfo.InvariantCulture,
            $" session.{name}.samples={value.Count}"
            + $" session.{name}.above_range={value.AboveRangeCount}"
            + $" session.{name}.p50_ms={Percentile(value.P50Milliseconds)}"
            + $" session.{name}.p95_ms={Percentile(value.P95Milliseconds)}"
            + $" session.{name}.p99_ms={Percentile(value.P99Milliseconds)}");

    /// <summary>
    /// A null percentile becomes "NotMeasured". Any other value gets two decimals with a period, so
    /// 3.14159 logs as "3.14" under any culture.
    /// </summary>
    private static string Percentile(double? value)
        => value?.ToString("F2", CultureInfo.InvariantCulture)
            ?? "NotMeasured";

    /// <summary>
    /// Built with ordinary interpolation rather than string.Create with the invariant culture, so
    /// its values are formatted with the current culture. The compositor and inference device
    /// fields are logged side by side, with their adapter, index and LUID, for comparison.
    /// </summary>
    private string CompositionLogLine()
        => $" compositor.backend={CompositionExecution.Engine}"
            + $" compositor.initialized={CompositionExecution.Initialized}"
            + $" compositor.fallback={CompositionExecution.Fallback}"
            + $" compositor.adapter={CompositionExecution.Adapter ?? "none"}"
            + $" compositor.device_index={CompositionExecution.DeviceIndex}"
            + $" compositor.luid={CompositionExecution.AdapterLuid}"
            + $" inference.adapter={InferenceDevice.Adapter ?? "none"}"
            + $" inference.device_index={InferenceDevice.DeviceIndex}"
            + $" inference.luid={InferenceDevice.AdapterLuid}"
            + $" threads.segment={SegmentThreadPlacement}"
            + $" threads.compose={ComposeThreadPlacement}";

    /// <summary>
    /// Sample counts precede each stage's p95, so a reader can tell an empty window from a fast
    /// one. Mask reuse is given both for the window and for the session.
    /// </summary>
    private string SegmentDetailLogLine()
        => string.Create(
            CultureInfo.InvariantCulture,
            $" segment.preprocess.samples={SegmentDetails.Preprocessing.Count}"
            + $" segment.preprocess.p95_ms={SegmentDetails.Preprocessing.P95Milliseconds:F2}"
            + $" segment.inference.samples={SegmentDetails.Inference.Count}"
            + $" segment.inference.p95_ms={SegmentDetails.Inference.P95Milliseconds:F2}"
            + $" segment.postprocess.samples={SegmentDetails.Postprocessing.Count}"
            + $" segment.postprocess.p95_ms={SegmentDetails.Postprocessing.P95Milliseconds:F2}"
            + $" segment.mask_reuses={SegmentDetails.WindowMaskReuses}"
            + $" session.mask_reuses={SegmentDetails.SessionMaskReuses}");

    /// <summary>
    /// The window-prefixed fields go under source.* and the session-prefixed ones under
    /// session.source_*. The session means are written with two decimals.
    /// </summary>
    private string SourceLogLine()
        => string.Create(
            CultureInfo.InvariantCulture,
            $" source.callbacks={SourceCapture.WindowCallbacks}"
            + $" source.bitmap_missing={SourceCapture.WindowBitmapMissing}"
            + $" source.timestamp_missing={SourceCapture.WindowTimestampMissing}"
            + $" source.timestamp_invalid={SourceCapture.WindowTimestampInvalid}"
            + $" source.interval.p95_ms={SourceCapture.DeviceIntervals.P95Milliseconds:F2}"
            + $" source.callback_age.p95_ms={SourceCapture.CallbackAges.P95Milliseconds:F2}"
            + $" session.source_callbacks={SourceCapture.SessionCallbacks}"
            + $" session.source_bitmap_missing={SourceCapture.SessionBitmapMissing}"
            + $" session.source_timestamp_missing={SourceCapture.SessionTimestampMissing}"
            + $" session.source_timestamp_invalid={SourceCapture.SessionTimestampInvalid}"
            + $" session.source_interval_samples={SourceCapture.SessionIntervalSamples}"
            + $" session.source_age_samples={SourceCapture.SessionAgeSamples}"
            + $" session.source_mean_interval_ms={SourceCapture.SessionMeanIntervalMilliseconds:F2}"
            + $" session.source_mean_age_ms={SourceCapture.SessionMeanAgeMilliseconds:F2}");

    /// <summary>
    /// Every value here goes through SessionTotals, so all six keys are empty when it is null.
    /// </summary>
    private string SessionStageLogLine()
        => string.Create(
            CultureInfo.InvariantCulture,
            $" session.drops.capture={SessionTotals?.Drops.Capture}"
            + $" session.drops.segment={SessionTotals?.Drops.Segment}"
            + $" session.drops.compose={SessionTotals?.Drops.Compose}"
            + $" session.drops.publish={SessionTotals?.Drops.Publish}"
            + $" session.drops.background={SessionTotals?.Drops.Background}"
            + $" session.background_transitions={SessionTotals?.BackgroundHealthTransitions}");

    /// <summary>
    /// Window drop causes come from DropCauses and the matching session counts from
    /// SessionTotals.DropCauses, under parallel key names.
    /// </summary>
    private string DetailedLogLine()
        => string.Create(
            CultureInfo.InvariantCulture,
            $" published.live_fps={LivePublishedFps:F2}"
            + $" published.placeholder_fps={PlaceholderPublishedFps:F2}"
            + $" composed.fps={ComposedFps:F2}"
            + $" capture.arrivals={CaptureArrivals}"
            + $" capture.decimated={DropCauses.CaptureDecimated}"
            + $" capture.pool_exhausted={DropCauses.CapturePoolExhausted}"
            + $" capture.framing_failed={DropCauses.CaptureFramingFailed}"
            + $" segment.input_displaced={DropCauses.SegmentInputDisplaced}"
            + $" compose.input_displaced={DropCauses.ComposeInputDisplaced}"
            + $" segment.mask_pool_exhausted={DropCauses.MaskPoolExhausted}"
            + $" compose.pool_exhausted={DropCauses.CompositedPoolExhausted}"
            + $" composition_failures={CompositionFailures}"
            + $" session.available={SessionTotals is not null}"
            + $" session.elapsed_s={SessionTotals?.ElapsedSeconds:F2}"
            + $" session.capture_arrivals={SessionTotals?.CaptureArrivals}"
            + $" session.composed={SessionTotals?.ComposedFrames}"
            + $" session.published_live={SessionTotals?.LivePublications}"
            + $" session.published_placeholder={SessionTotals?.PlaceholderPublications}"
            + $" session.segmentation_failures={SessionTotals?.SegmentationFailures}"
            + $" session.composition_failures={SessionTotals?.CompositionFailures}"
            + $" session.capture_decimated={SessionTotals?.DropCauses.CaptureDecimated}"
            + $" session.capture_pool_exhausted={SessionTotals?.DropCauses.CapturePoolExhausted}"
            + $" session.capture_framing_failed={SessionTotals?.DropCauses.CaptureFramingFailed}"
            + $" session.segment_input_displaced={SessionTotals?.DropCauses.SegmentInputDisplaced}"
            + $" session.compose_input_displaced={SessionTotals?.DropCauses.ComposeInputDisplaced}"
            + $" session.mask_pool_exhausted={SessionTotals?.DropCauses.MaskPoolExhausted}"
            + $" session.composited_pool_exhausted={SessionTotals?.DropCauses.CompositedPoolExhausted}");

    /// <summary>
    /// Opens the line with the fps key and no leading space. Each latency is reported as a p50 and
    /// p95 pair with two decimals, in the order segment, compose, publish, app_total.
    /// </summary>
    private string HistoricalLogLine()
        => string.Create(
            CultureInfo.InvariantCulture,
            $"fps={DeliveredFps:F2}"
            + $" drops.capture={Drops.Capture}"
            + $" drops.segment={Drops.Segment}"
            + $" drops.compose={Drops.Compose}"
            + $" drops.publish={Drops.Publish}"
            + $" drops.background={Drops.Background}"
            + $" segment.p50_ms={Segment.P50Milliseconds:F2}"
            + $" segment.p95_ms={Segment.P95Milliseconds:F2}"
            + $" compose.p50_ms={Compose.P50Milliseconds:F2}"
            + $" compose.p95_ms={Compose.P95Milliseconds:F2}"
            + $" publish.p50_ms={Publish.P50Milliseconds:F2}"
            + $" publish.p95_ms={Publish.P95Milliseconds:F2}"
            + $" app_total.p50_ms={AppTotal.P50Milliseconds:F2}"
            + $" app_total.p95_ms={AppTotal.P95Milliseconds:F2}"
            + $" segmentation_failures={SegmentationFailures}"
            + $" background_transitions={BackgroundHealthTransitions}"
            + $" background_health={BackgroundHealth.Kind}"
            + $" tier={Tier}"
            + $" provider={ExecutionProvider}"
            + $" sample_overruns={SampleOverruns}");
}
