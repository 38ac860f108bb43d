using System;

namespace Zenrizo.Core.Diagnostics;

/// <summary>
/// Redacted cumulative diagnostics for one completed developer-controlled trial.
/// </summary>
internal sealed record MetricsSessionTotals
{
    /// <summary>
    /// Initializes session diagnostic measurements without exposing mutable state.
    /// </summary>
    public MetricsSessionTotals(
        double ElapsedSeconds,
        long CaptureArrivals,
        long ComposedFrames,
        long LivePublications,
        long PlaceholderPublications,
        StageDropCounts Drops,
        DropCauseCounts DropCauses,
        long SegmentationFailures,
        long CompositionFailures,
        long BackgroundHealthTransitions)
    {
        // Parameters share the property names, so "this." is required on each left side. Without
        // it, each line assigns a parameter to itself and the property keeps its default. Only
        // these ten measurements are set here. SessionId, ElapsedTicks and both overrun counts
        // stay at Guid.Empty and zero unless an object initializer supplies them.
        this.ElapsedSeconds = ElapsedSeconds;
        this.CaptureArrivals = CaptureArrivals;
        this.ComposedFrames = ComposedFrames;
        this.LivePublications = LivePublications;
        this.PlaceholderPublications = PlaceholderPublications;
        this.Drops = Drops;
        this.DropCauses = DropCauses;
        this.SegmentationFailures = SegmentationFailures;
        this.CompositionFailures = CompositionFailures;
        this.BackgroundHealthTransitions = BackgroundHealthTransitions;
    }

    /// <summary>Gets monotonic seconds since the reset boundary, when the session was open.</summary>
    public double ElapsedSeconds { get; init; }

    /// <summary>Gets capture frames accepted as product-pipeline inputs.</summary>
    public long CaptureArrivals { get; init; }

    /// <summary>Gets background-health frames composed by the developer trial.</summary>
    public long ComposedFrames { get; init; }

    /// <summary>Gets composed frames accepted as the current live desired image.</summary>
    public long LivePublications { get; init; }

    /// <summary>Gets explicit placeholder presentations through the normal output path.</summary>
    public long PlaceholderPublications { get; init; }

    /// <summary>Gets inclusive drops observed at each bounded handoff.</summary>
    public StageDropCounts Drops { get; init; }

    /// <summary>Gets non-exclusive handoff and completion drop-cause counts.</summary>
    public DropCauseCounts DropCauses { get; init; }

    /// <summary>
    /// Gets the number of bad foreground-mask buffers rejected after activation.
    /// </summary>
    public long SegmentationFailures { get; init; }

    /// <summary>
    /// Gets the number of bad compositor output buffers rejected after activation.
    /// </summary>
    public long CompositionFailures { get; init; }

    /// <summary>
    /// Gets state-changing Degraded/Failed background health transitions.
    /// </summary>
    public long BackgroundHealthTransitions { get; init; }

    /// <summary>Gets the nonzero random identity of the diagnostic session.</summary>
    public Guid SessionId { get; init; }

    /// <summary>Gets a monotonic elapsed Stopwatch tick count from the same boundary.</summary>
    public long ElapsedTicks { get; init; }

    /// <summary>Gets event-window overflows since the session reset began.</summary>
    public long EventSampleOverruns { get; init; }

    /// <summary>Gets latency-window overflows since the session reset began.</summary>
    public long LatencySampleOverruns { get; init; }

    /// <summary>Gets cumulative overflows across event and latency sample windows.</summary>
    public long SampleOverruns => EventSampleOverruns + LatencySampleOverruns;

    /// <summary>
    /// Deconstructs the constructor measurements.
    /// </summary>
    public void Deconstruct(
        out double ElapsedSeconds,
        out long CaptureArrivals,
        out long ComposedFrames,
        out long LivePublications,
        out long PlaceholderPublications,
        out StageDropCounts Drops,
        out DropCauseCounts DropCauses,
        out long SegmentationFailures,
        out long CompositionFailures,
        out long BackgroundHealthTransitions)
    {
        // The out parameters shadow the properties, so reading through "this." is what returns the
        // stored values instead of the unassigned outputs. The order mirrors the constructor, so a
        // positional deconstruction can feed straight back into it. SessionId, ElapsedTicks and
        // the overrun counts are not returned, so a rebuilt instance loses them unless they are
        // set again.
        ElapsedSeconds = this.ElapsedSeconds;
        CaptureArrivals = this.CaptureArrivals;
        ComposedFrames = this.ComposedFrames;
        LivePublications = this.LivePublications;
        PlaceholderPublications = this.PlaceholderPublications;
        Drops = this.Drops;
        DropCauses = this.DropCauses;
        SegmentationFailures = this.SegmentationFailures;
        CompositionFailures = this.CompositionFailures;
        BackgroundHealthTransitions = this.BackgroundHealthTransitions;
    }
}
