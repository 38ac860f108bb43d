using Zenrizo.Core.Composition;
using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Diagnostics;

/// <summary>Exact latency observations retained for one measurement window and their loss.</summary>
/// <param name="Retained">Deterministic uniform sample of the latencies actually measured.</param>
/// <param name="Observed">Measurements recorded for this stage.</param>
/// <param name="Lost">Latencies that could not be stored, never a retained sample.</param>
internal readonly record struct MeasuredLatency(LatencyPercentiles Retained, long Observed, long Lost)
{
    /// <summary>True only when no measured latency was lost.</summary>
    public bool Complete => Lost == 0;

    /// <summary>Recorded session latency distribution.</summary>
    public SessionLatencyDistribution Distribution { get; init; }
}

/// <summary>Application event totals measured over one actual pipeline window.</summary>
/// <param name="Totals">Non-overlapping event totals and session latency distributions.</param>
/// <param name="Segment">Latency measured around inference.</param>
/// <param name="Compose">Latency measured around compose-and-render.</param>
/// <param name="Publish">Latency measured until the newest frame reaches the web boundary.</param>
/// <param name="AppTotal">Capture-to-publish application latency.</param>
/// <param name="Tier">Admitted inference tier at the end of the window.</param>
/// <param name="ExecutionProvider">Actual inference execution provider.</param>
/// <param name="Composition">Admitted composition backend and fallback at window end.</param>
/// <param name="ConfigurationStable">False if inference changed during the window.</param>
/// <param name="ReachedDeadline">False when the pipeline stopped early.</param>
/// <param name="InferenceDevice">Requested native inference execution device.</param>
internal sealed record PipelineMeasurementResult(
    MetricsSessionTotals Totals,
    MeasuredLatency Segment,
    MeasuredLatency Compose,
    MeasuredLatency Publish,
    MeasuredLatency AppTotal,
    InferenceTier Tier,
    string ExecutionProvider,
    CompositionExecution Composition,
    bool ConfigurationStable,
    bool ReachedDeadline,
    InferenceDevice InferenceDevice = default)
{
    /// <summary>Fresh RGBA composites rendered in this window.</summary>
    public double ComposedFps => Rate(Totals.ComposedFrames);

    /// <summary>Fresh real segmentations published in this window.</summary>
    public double LivePublishedFps => Rate(Totals.LivePublications);

    /// <summary>Placeholder frames published in this window.</summary>
    public double PlaceholderPublishedFps => Rate(Totals.PlaceholderPublications);

    /// <summary>
    /// The negated comparison returns zero for a zero, negative or NaN elapsed time, so rates never
    /// divide by zero or come out as NaN.
    /// </summary>
    private double Rate(long count) => !(Totals.ElapsedSeconds > 0) ? 0 : count / Totals.ElapsedSeconds;
}

/// <summary>Exact rates from one loop that starts its own time window.</summary>
internal sealed class PipelineMeasurement : IDisposable
{
    private readonly PipelineMetrics _owner;
    private readonly TimeProvider _time;
    private readonly long _started;
    private readonly TimeSpan _duration;
    private readonly InferenceTier _tier;
    private readonly string _provider;
    private readonly CompositionExecution _composition;
    private readonly InferenceDevice _device;
    // Stages are segment, compose, publish, and application total.
    private readonly LatencyHistogram[] _latencies;
    private bool _canceled;
    private PipelineMeasurementResult? _result;
    private readonly long[] _counts = new long[18];
    private readonly long[] _causes = new long[8];
    private readonly long[] _observed = new long[4];
    private readonly SessionLatencyHistogram[] _distributions = [new(), new(), new(), new()];
    private bool _stable = true;

    internal PipelineMeasurement(
        PipelineMetrics owner,
        TimeProvider time,
        TimeSpan duration,
        int capacity,
        InferenceTier tier,
        string provider,
        CompositionExecution composition,
        InferenceDevice device)
    {
        _owner = owner;
        _time = time;
        _duration = duration;
        _tier = tier;
        _provider = provider;
        _composition = composition;
        _device = device;
        // Sampling windows are unbounded, so they can never expire mid-run.
        _latencies = [
            new(time, capacity, TimeSpan.MaxValue),
            new(time, capacity, TimeSpan.MaxValue),
            new(time, capacity, TimeSpan.MaxValue),
            new(time, capacity, TimeSpan.MaxValue)
        ];
        // The start timestamp is taken after the histograms are allocated, so setup time is not
        // counted in the window.
        _started = time.GetTimestamp();
    }

    /// <summary>
    /// Recording stops after cancellation, after the result is built, or once the duration has
    /// elapsed. This keeps the counts consistent with the seconds used in Finish.
    /// </summary>
    private bool Recording => !_canceled && _result is null && _time.GetElapsedTime(_started) < _duration;

    /// <summary>Time before the pipeline must finish. Zero means terminate at the next safe boundary.</summary>
    internal TimeSpan Remaining
    {
        get
        {
            TimeSpan remaining = _duration - _time.GetElapsedTime(_started);
            // The value is clamped so an overrun window reports zero, which tells the pipeline to
            // stop at its next safe boundary.
            return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
        }
    }

    /// <summary>
    /// The kind value indexes _counts directly and must be in the range 0 to 17. Finish assigns
    /// each index its meaning in the totals.
    /// </summary>
    internal void RecordEvent(int kind, PipelineDropCause cause)
    {
        if (!Recording)
        {
            return;
        }

        Increment(ref _counts[kind]);
        // The default cause means no cause, so slot 0 of _causes is never incremented and only
        // causes 1 to 7 are reported.
        if (cause != default)
        {
            Increment(ref _causes[(int)cause]);
        }
    }

    /// <summary>
    /// The stage value must be 0 to 3, in the order segment, compose, publish, application total.
    /// Each latency goes to the sampled histogram, the observed count and the session distribution.
    /// </summary>
    internal void RecordLatency(int stage, TimeSpan latency)
    {
        if (!Recording)
        {
            return;
        }

        _latencies[stage].Record(latency);
        // Every measurement is counted here even when the sample store drops it, so Observed can
        // be compared with Lost.
        Increment(ref _observed[stage]);
        _distributions[stage].Record(latency);
    }

    internal void InferenceChanged()
    {
        // Only inference changes inside the window mark the run unstable; changes before the start
        // or after the deadline do not.
        if (Recording)
        {
            _stable = false;
        }
    }

    /// <summary>
    /// The increment saturates at long.MaxValue instead of wrapping to a negative total.
    /// </summary>
    private static void Increment(ref long value)
    {
        if (value < long.MaxValue)
        {
            value++;
        }
    }

    /// <summary>Ends the window and returns the immutable measurement result.</summary>
    public PipelineMeasurementResult End() => _owner.EndMeasurement(this);

    /// <inheritdoc />
    public void Dispose() => _owner.CancelMeasurement(this);

    /// <summary>Marks this measurement as canceled.</summary>
    internal void Cancel() => _canceled = true;

    internal PipelineMeasurementResult Finish()
    {
        // Finish is idempotent: repeated calls return the same result instance. This is checked
        // before cancellation, so a finished window still returns its result after a later cancel.
        if (_result is not null)
        {
            return _result;
        }
        // A window canceled before finishing has no result and fails here instead of reporting
        // partial totals.
        ObjectDisposedException.ThrowIf(_canceled, this);

        TimeSpan elapsed = _time.GetElapsedTime(_started);
        bool reached = elapsed >= _duration;
        // A window finished after its deadline reports exactly the configured duration, because
        // events after the deadline are ignored. For example, with a 10 s window ended at 10.4 s,
        // 300 composed frames give 30 fps rather than about 28.8.
        double seconds = reached ? _duration.TotalSeconds : elapsed.TotalSeconds;
        var totals = new MetricsSessionTotals(
            seconds,
            _counts[11],
            _counts[12],
            _counts[0],
            _counts[9],
            new StageDropCounts(
                _counts[3],
                _counts[4],
                _counts[5],
                _counts[6],
                _counts[8]),
            new DropCauseCounts(
                _causes[1],
                _causes[2],
                _causes[3],
                _causes[4],
                _causes[5],
                _causes[6],
                _causes[7]),
            _counts[1],
            _counts[10],
            _counts[2]);
        // Result fields are fixed at finish, so later events cannot alter the reported
        // measurement.
        _result = new PipelineMeasurementResult(
            totals,
            Latency(0), Latency(1), Latency(2), Latency(3),
            _tier, _provider, _composition,
            _stable, reached, _device);
        return _result;
    }

    /// <summary>Extracts one monitor's distribution and retained samples.</summary>
    private MeasuredLatency Latency(int index) => new(
        _latencies[index].Snapshot(),
        _observed[index],
        _latencies[index].SampleOverruns)
    {
        Distribution = _distributions[index].Snapshot(),
    };
}
