/*
 * Collects pipeline diagnostics under one lock. Each Record* call adds a timestamped event to a
 * fixed ring buffer that keeps only the last Window of activity, while session counters and
 * histograms keep running totals. Snapshot expires old events and counts the rest to derive
 * per-second rates, then joins them with latency histograms and session totals.
 * BeginCaptureSession creates a child PipelineMetrics; while it exists, records and snapshots go
 * to it, and once it has ended, records are discarded here. An active PipelineMeasurement gets a
 * copy of each event and latency and is told when inference or composition settings change.
 */
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Segmentation;
using System.Runtime.InteropServices;

namespace Zenrizo.Core.Diagnostics;

/// <summary>Thread-safe rolling event counters and bounded latency evidence.</summary>
internal sealed class PipelineMetrics
{
    /// <summary>
    /// Size of the event ring; when more events than this arrive within one Window, the oldest are
    /// overwritten and counted as overruns.
    /// </summary>
    public const int DefaultEventCapacity = 65_536;
    /// <summary>
    /// Length of the rolling window; Snapshot divides windowed counts by its 5 seconds, so 150
    /// Published events in the window report 30 fps.
    /// </summary>
    public static readonly TimeSpan Window = TimeSpan.FromSeconds(5);
    private readonly TimeProvider _time;
    private readonly object _gate = new();
    private readonly Event[] _events;
    /// <summary>
    /// Four rolling histograms indexed by stage minus one, for Segment through AppTotal.
    /// </summary>
    private readonly LatencyHistogram[] _latencies;
    /// <summary>
    /// Six rolling histograms filled by RecordSegmentTiming, in index order: preprocessing,
    /// inference, postprocessing, conversion, mask prepare, mask feather.
    /// </summary>
    private readonly LatencyHistogram[] _segmentDetails;
    /// <summary>
    /// Session counterparts of _latencies, recorded alongside them with the same index.
    /// </summary>
    private readonly SessionLatencyHistogram[] _sessionLatencies = [new(), new(), new(), new()];
    /// <summary>
    /// Session counterparts of preprocessing, inference and postprocessing only, at indices 0 to 2.
    /// </summary>
    private readonly SessionLatencyHistogram[] _sessionSegmentDetails = [new(), new(), new()];
    private readonly SegmentExecutionWindow _segmentExecution;
    private readonly LatencyHistogram _sourceIntervals;
    private readonly LatencyHistogram _sourceAges;
    private readonly SessionLatencyHistogram _sessionSourceIntervals = new();
    private readonly SessionLatencyHistogram _sessionSourceAges = new();
    /// <summary>
    /// Running sums and sample counts behind the mean source interval and age in milliseconds; each
    /// saturates at long.MaxValue instead of wrapping.
    /// </summary>
    private long _sourceIntervalTicks, _sourceAgeTicks, _sourceIntervalSamples, _sourceAgeSamples;
    /// <summary>
    /// Indexed by EventKind and by PipelineDropCause; unlike the ring buffer these are never
    /// expired, and they stop at long.MaxValue.
    /// </summary>
    private readonly long[] _sessionCounts = new long[18], _sessionCauses = new long[8];
    private readonly Guid _sessionId = Guid.NewGuid();
    /// <summary>
    /// Taken from the time provider at construction; with _sessionEnded it bounds the elapsed time
    /// reported in session totals.
    /// </summary>
    private readonly long _sessionStarted;
    private long? _sessionEnded;
    /// <summary>
    /// Child that receives forwarded records; it stays set after EndCaptureSession, so Snapshot
    /// keeps returning the finished session.
    /// </summary>
    private PipelineMetrics? _captureSession;
    private bool _captureActive;
    /// <summary>
    /// _head indexes the oldest live event and _count is the number of live events in _events.
    /// </summary>
    private int _head, _count;
    /// <summary>
    /// Counts events pushed out of a full ring before they could expire.
    /// </summary>
    private long _overruns;
    private BackgroundHealth _health = BackgroundHealth.Normal;
    private bool _hasHealth;
    private InferenceTier _tier = InferenceTier.Quality;
    private string _provider = "Unknown";
    /// <summary>
    /// At most one benchmark interval is owned at a time; see BeginMeasurement.
    /// </summary>
    private PipelineMeasurement? _measurement;
    private CompositionExecution _composition;
    private InferenceDevice _device;
    private ThreadPlacementStatus _segmentPlacement, _composePlacement;

    /// <summary>
    /// Capacity must be positive. All histograms and the execution window share one time provider,
    /// so their ages and expiry agree with the event ring.
    /// </summary>
    public PipelineMetrics(TimeProvider? timeProvider = null, int eventCapacity = DefaultEventCapacity)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(eventCapacity);
        _time = timeProvider ?? TimeProvider.System;
        _sessionStarted = _time.GetTimestamp();
        _sourceIntervals = new(_time);
        _sourceAges = new(_time);
        _segmentDetails = [new(_time), new(_time), new(_time), new(_time), new(_time), new(_time)];
        _segmentExecution = new(_time, Window);
        _events = new Event[eventCapacity];
        _latencies =
        [
            new(_time), new(_time), new(_time), new(_time),
        ];
    }

    /// <summary>
    /// Returns the capture session if one was begun, else this instance; unlike RecordingTarget it
    /// still returns an ended session, so Set* calls after EndCaptureSession update that ended
    /// session.
    /// </summary>
    internal PipelineMetrics RecordingSession => Volatile.Read(ref _captureSession) ?? this;
    internal bool FinalRetirementLogged { get; set; }

    /// <summary>
    /// Creates a fresh child with the same time provider and capacity, so its counters start at
    /// zero; calling again replaces any earlier child.
    /// </summary>
    internal PipelineMetrics BeginCaptureSession()
    {
        lock(_gate)
        {
            var session = new PipelineMetrics(_time, _events.Length);
            // The volatile write pairs with the volatile reads in RecordingSession and Snapshot,
            // which read the field without taking this lock.
            Volatile.Write(ref _captureSession, session);
            _captureActive = true;
            return session;
        }
    }

    /// <summary>
    /// Returns null when no session is active. The end time is stamped under the child's own lock,
    /// freezing its elapsed time; the locks are taken parent first, then child.
    /// </summary>
    internal PipelineMetrics? EndCaptureSession()
    {
        lock(_gate)
        {
            if(!_captureActive || _captureSession is null)
                return null;
            _captureActive = false;
            lock(_captureSession._gate)
                _captureSession._sessionEnded = _time.GetTimestamp();
            return _captureSession;
        }
    }

    /// <summary>
    /// Picks where a record goes: this instance when no capture session exists, the child while one
    /// is active, and null once it has ended, which makes callers drop the record.
    /// </summary>
    private PipelineMetrics? RecordingTarget()
    {
        lock(_gate)
            return _captureSession is null ? this : _captureActive ? _captureSession : null;
    }

    /// <summary>
    /// Like every Record* method, this forwards to the recording target first and validates only
    /// when recording here; the child has no session of its own, so forwarding goes one level deep.
    /// </summary>
    public void RecordDrop(PipelineStage stage, PipelineDropCause cause = PipelineDropCause.Unspecified)
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordDrop(stage, cause);
            return;
        }
        // Capture through Output are accepted except AppTotal; the drop kind is the stage plus 3,
        // so PipelineStage order must stay in step with CaptureDrop onward in EventKind.
        if(stage is < PipelineStage.Capture or > PipelineStage.Output or PipelineStage.AppTotal)
            throw new ArgumentOutOfRangeException(nameof(stage));
        if(cause is < PipelineDropCause.Unspecified or > PipelineDropCause.CompositedPoolExhausted)
            throw new ArgumentOutOfRangeException(nameof(cause));
        lock(_gate)
            Record((EventKind)(3 + (int)stage), cause);
    }

    /// <summary>
    /// Only Segment through AppTotal have histograms; the rolling, session and measurement copies
    /// all use stage minus one as their index.
    /// </summary>
    public void RecordLatency(PipelineStage stage, TimeSpan latency)
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordLatency(stage, latency);
            return;
        }
        if(stage is < PipelineStage.Segment or > PipelineStage.AppTotal)
            throw new ArgumentOutOfRangeException(nameof(stage));

        lock(_gate)
        {
            _latencies[(int)stage - 1].Record(latency);
            _sessionLatencies[(int)stage - 1].Record(latency);
            _measurement?.RecordLatency((int)stage - 1, latency);
        }
    }

    /// <summary>Counts a published output frame, optionally a placeholder.</summary>
    public void RecordPublished(bool placeholder = false)
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordPublished(placeholder);
            return;
        }
        lock(_gate)
            Record(placeholder ? EventKind.PublishedPlaceholder : EventKind.Published);
    }

    public void RecordSegmentationFailure()
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordSegmentationFailure();
            return;
        }
        lock(_gate)
            Record(EventKind.SegmentationFailure);
    }

    public void RecordCompositionFailure()
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordCompositionFailure();
            return;
        }
        lock(_gate)
            Record(EventKind.CompositionFailure);
    }

    public void RecordCaptureArrival()
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordCaptureArrival();
            return;
        }
        lock(_gate)
            Record(EventKind.CaptureArrival);
    }

    public void RecordComposed()
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordComposed();
            return;
        }
        lock(_gate)
            Record(EventKind.Composed);
    }

    /// <summary>
    /// A reused mask skips preprocessing, inference and conversion, so only a MaskReuse event is
    /// counted for them; postprocessing, mask prepare and feather are recorded either way, and the
    /// execution window gets ProcessorSample.Unavailable when no sample is passed.
    /// </summary>
    public void RecordSegmentTiming(SegmentTiming timing, ProcessorSample? processor = null)
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordSegmentTiming(timing, processor);
            return;
        }
        lock(_gate)
        {
            if(timing.ReusedMask)
                Record(EventKind.MaskReuse);
            else
            {
                _segmentDetails[0].Record(timing.Preprocessing);
                _segmentDetails[1].Record(timing.Inference);
                _sessionSegmentDetails[0].Record(timing.Preprocessing);
                _sessionSegmentDetails[1].Record(timing.Inference);
                _segmentDetails[3].Record(timing.Conversion);
            }
            _segmentDetails[2].Record(timing.Postprocessing);
            _sessionSegmentDetails[2].Record(timing.Postprocessing);
            _segmentDetails[4].Record(timing.MaskPrepare);
            _segmentDetails[5].Record(timing.MaskFeather);
            _segmentExecution.Record(processor ?? ProcessorSample.Unavailable, timing.MaskBandRows);
        }
    }

    /// <summary>Records a source frame callback and its device-timestamp evidence.</summary>
    public void RecordSourceFrame(
        long? deviceTimestamp100ns,
        long arrival100ns,
        bool hasBitmap,
        ref long previousDeviceTimestamp100ns)
    {
        // The caller owns previousDeviceTimestamp100ns and passes the same variable on every call;
        // it advances only when a timestamp is accepted. Values are in 100 ns units, which equal
        // TimeSpan ticks.
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordSourceFrame(deviceTimestamp100ns, arrival100ns, hasBitmap, ref previousDeviceTimestamp100ns);
            return;
        }
        lock(_gate)
        {
            Record(EventKind.SourceCallback);
            if(!hasBitmap)
                Record(EventKind.SourceBitmapMissing);
            // A timestamp is rejected when it is missing, zero or negative, later than its
            // arrival, or not strictly after the previous accepted one; only a null one counts as
            // missing.
            if(deviceTimestamp100ns is not > 0 || deviceTimestamp100ns > arrival100ns
                || deviceTimestamp100ns <= previousDeviceTimestamp100ns)
            {
                Record(deviceTimestamp100ns is null
                    ? EventKind.SourceTimestampMissing : EventKind.SourceTimestampInvalid);
                return;
            }
            // Example: previous 1_000_000, device 1_333_333 and arrival 1_500_000 give an age of
            // 166_667 ticks (16.7 ms) and an interval of 333_333 ticks (33.3 ms).
            long age = arrival100ns - deviceTimestamp100ns.Value;
            _sourceAges.Record(TimeSpan.FromTicks(age));
            _sessionSourceAges.Record(TimeSpan.FromTicks(age));
            _sourceAgeTicks = SaturatingAdd(_sourceAgeTicks, age);
            _sourceAgeSamples = SaturatingAdd(_sourceAgeSamples, 1);
            // Zero means no earlier accepted timestamp, so the first valid frame yields an age but
            // no interval.
            if(previousDeviceTimestamp100ns is not 0)
            {
                long interval = deviceTimestamp100ns.Value - previousDeviceTimestamp100ns;
                _sourceIntervals.Record(TimeSpan.FromTicks(interval));
                _sessionSourceIntervals.Record(TimeSpan.FromTicks(interval));
                _sourceIntervalTicks = SaturatingAdd(_sourceIntervalTicks, interval);
                _sourceIntervalSamples = SaturatingAdd(_sourceIntervalSamples, 1);
            }
            previousDeviceTimestamp100ns = deviceTimestamp100ns.Value;
        }
    }

    /// <summary>
    /// Clamps at long.MaxValue and expects a non-negative addition; ages and intervals are positive
    /// after the checks above.
    /// </summary>
    private static long SaturatingAdd(long value, long addition) =>
        value > long.MaxValue - addition ? long.MaxValue : value + addition;

    /// <summary>
    /// The first report only sets the baseline; later reports count a transition when Kind changes,
    /// while other health changes are stored without an event.
    /// </summary>
    public void RecordBackgroundHealth(BackgroundHealth health)
    {
        var session = RecordingTarget();
        if(!ReferenceEquals(session, this))
        {
            session?.RecordBackgroundHealth(health);
            return;
        }
        lock(_gate)
        {
            if(_hasHealth && _health.Kind != health.Kind)
                Record(EventKind.BackgroundTransition);
            _health = health;
            _hasHealth = true;
        }
    }

    /// <summary>
    /// Validation runs only on the instance that stores the values. Any change to tier, provider or
    /// device tells the active measurement that its settings changed.
    /// </summary>
    public void SetInference(InferenceTier tier, string executionProvider, InferenceDevice device = default)
    {
        if(RecordingSession is PipelineMetrics session && !ReferenceEquals(session, this))
        {
            session.SetInference(tier, executionProvider, device);
            return;
        }
        ArgumentException.ThrowIfNullOrWhiteSpace(executionProvider);
        if(!Enum.IsDefined(tier))
            throw new ArgumentOutOfRangeException(nameof(tier));
        lock(_gate)
        {
            if(_tier != tier || _provider != executionProvider || _device != device)
                _measurement?.InferenceChanged();
            _tier = tier;
            _provider = executionProvider;
            _device = device;
        }
    }

    /// <summary>
    /// Duration must be above zero and at most five minutes, and capacity from 1 to 32_768. The
    /// measurement starts with the current tier, provider, composition and device, and holds the
    /// single slot until EndMeasurement or CancelMeasurement.
    /// </summary>
    public PipelineMeasurement BeginMeasurement(TimeSpan duration, int latencyCapacity = 32_768)
    {
        if(RecordingSession is PipelineMetrics session && !ReferenceEquals(session, this))
            return session.BeginMeasurement(duration, latencyCapacity);
        if(duration <= TimeSpan.Zero || duration > TimeSpan.FromMinutes(5))
            throw new ArgumentOutOfRangeException(nameof(duration));
        if(latencyCapacity is <= 0 or > 32_768)
            throw new ArgumentOutOfRangeException(nameof(latencyCapacity));
        lock(_gate)
        {
            if(_measurement is not null)
                throw new InvalidOperationException("A benchmark interval is already owned.");
            _measurement = new PipelineMeasurement(this, _time, duration, latencyCapacity, _tier, _provider, _composition, _device);
            return _measurement;
        }
    }

    /// <summary>
    /// Only Segment and Compose placements are tracked; any other stage throws.
    /// </summary>
    public void SetThreadPlacement(PipelineStage stage, ThreadPlacementStatus status)
    {
        if(RecordingSession is PipelineMetrics session && !ReferenceEquals(session, this))
        {
            session.SetThreadPlacement(stage, status);
            return;
        }
        lock(_gate)
        {
            if(stage == PipelineStage.Segment)
                _segmentPlacement = status;
            else if(stage == PipelineStage.Compose)
                _composePlacement = status;
            else
                throw new ArgumentOutOfRangeException(nameof(stage));
        }
    }

    internal void ResetThreadPlacement()
    {
        if(RecordingSession is PipelineMetrics session && !ReferenceEquals(session, this))
        {
            session.ResetThreadPlacement();
            return;
        }
        lock(_gate)
        {
            _segmentPlacement = default;
            _composePlacement = default;
        }
    }

    /// <summary>
    /// A composition change reaches the measurement through the same InferenceChanged notice used
    /// for inference settings.
    /// </summary>
    public void SetComposition(CompositionExecution execution)
    {
        if(RecordingSession is PipelineMetrics session && !ReferenceEquals(session, this))
        {
            session.SetComposition(execution);
            return;
        }
        lock(_gate)
        {
            if(_composition != execution)
                _measurement?.InferenceChanged();
            _composition = execution;
        }
    }

    /// <summary>
    /// The slot is cleared only if it still holds this measurement, so finishing a stale one leaves
    /// a newer one in place; the result still comes from the one passed in.
    /// </summary>
    internal PipelineMeasurementResult EndMeasurement(PipelineMeasurement measurement)
    {
        lock(_gate)
        {
            if(ReferenceEquals(_measurement, measurement)) _measurement = null;
            return measurement.Finish();
        }
    }

    internal void CancelMeasurement(PipelineMeasurement measurement)
    {
        lock(_gate)
        {
            if(ReferenceEquals(_measurement, measurement)) _measurement = null;
            measurement.Cancel();
        }
    }

    /// <summary>
    /// While a capture session exists, even an ended one, the snapshot comes from it. Otherwise
    /// expired events are removed first, so windowed counts cover only the last Window.
    /// </summary>
    public MetricsSnapshot Snapshot()
    {
        if(Volatile.Read(ref _captureSession) is PipelineMetrics session)
            return session.Snapshot();
        lock(_gate)
        {
            long now = _time.GetTimestamp();
            Expire(now);
            Span<long> counts = stackalloc long[18], causes = stackalloc long[8];
            counts.Clear(); causes.Clear();
            for(int i = 0; i < _count; i++)
            {
                var e = _events[(_head + i) % _events.Length];
                counts[(int)e.Kind]++;
                if(e.Cause != PipelineDropCause.Unspecified)
                    causes[(int)e.Cause]++;
            }
            // The total starts from event overruns and adds those of each rolling histogram and
            // the execution window; session totals later split it back into event and latency
            // parts.
            long latencyOverruns = _overruns;
            latencyOverruns = SaturatingAdd(latencyOverruns, SaturatingAdd(_sourceIntervals.SampleOverruns, _sourceAges.SampleOverruns));
            foreach(var detail in _segmentDetails) latencyOverruns = SaturatingAdd(latencyOverruns, detail.SampleOverruns);
            latencyOverruns = SaturatingAdd(latencyOverruns, _segmentExecution.SampleOverruns);
            foreach(var latency in _latencies) latencyOverruns = SaturatingAdd(latencyOverruns, latency.SampleOverruns);
            // Runs until the end stamped by EndCaptureSession, or until now if none.
            TimeSpan elapsed = _time.GetElapsedTime(_sessionStarted, _sessionEnded ?? _time.GetTimestamp());
            return new MetricsSnapshot(
                (counts[(int)EventKind.Published] + counts[(int)EventKind.PublishedPlaceholder]) / Window.TotalSeconds,
                new(counts[(int)EventKind.CaptureDrop], counts[(int)EventKind.SegmentDrop], counts[(int)EventKind.ComposeDrop], counts[(int)EventKind.PublishDrop], counts[(int)EventKind.BackgroundDrop]),
                _latencies[0].Snapshot(), _latencies[1].Snapshot(),
                _latencies[2].Snapshot(), _latencies[3].Snapshot(),
                counts[(int)EventKind.SegmentationFailure], counts[(int)EventKind.BackgroundTransition],
                _health, _tier, _provider, latencyOverruns)
            { CompositionExecution = _composition, InferenceDevice = _device, SegmentThreadPlacement = _segmentPlacement,
                ComposeThreadPlacement = _composePlacement,
                LivePublishedFps = counts[(int)EventKind.Published] / Window.TotalSeconds,
                PlaceholderPublishedFps = counts[(int)EventKind.PublishedPlaceholder] / Window.TotalSeconds,
                ComposedFps = counts[(int)EventKind.Composed] / Window.TotalSeconds,
                CaptureArrivals = counts[(int)EventKind.CaptureArrival],
                CompositionFailures = counts[(int)EventKind.CompositionFailure],
                DropCauses = Causes(causes),
                SessionTotals = new MetricsSessionTotals(
                    elapsed.TotalSeconds, _sessionCounts[(int)EventKind.CaptureArrival], _sessionCounts[(int)EventKind.Composed], _sessionCounts[(int)EventKind.Published],
                    _sessionCounts[(int)EventKind.PublishedPlaceholder],
                    new(_sessionCounts[(int)EventKind.CaptureDrop], _sessionCounts[(int)EventKind.SegmentDrop], _sessionCounts[(int)EventKind.ComposeDrop], _sessionCounts[(int)EventKind.PublishDrop], _sessionCounts[(int)EventKind.BackgroundDrop]),
                    Causes(_sessionCauses), _sessionCounts[(int)EventKind.SegmentationFailure],
                    _sessionCounts[(int)EventKind.CompositionFailure], _sessionCounts[(int)EventKind.BackgroundTransition])
                { SessionId = _sessionId, ElapsedTicks = elapsed.Ticks, EventSampleOverruns = _overruns,
                    LatencySampleOverruns = latencyOverruns - _overruns },
                SessionLatencies = new(_sessionLatencies[0].Snapshot(),
                    _sessionLatencies[1].Snapshot(), _sessionLatencies[2].Snapshot(),
                    _sessionLatencies[3].Snapshot(), _sessionSegmentDetails[0].Snapshot(),
                    _sessionSegmentDetails[1].Snapshot(), _sessionSegmentDetails[2].Snapshot(),
                    _sessionSourceIntervals.Snapshot(), _sessionSourceAges.Snapshot()),
                AppTotalHistogramBins = _sessionLatencies[3].SnapshotBins(),
                SegmentDetails = new(_segmentDetails[0].Snapshot(),
                    _segmentDetails[1].Snapshot(), _segmentDetails[2].Snapshot(),
                    counts[(int)EventKind.MaskReuse], _sessionCounts[(int)EventKind.MaskReuse])
                {
                    Conversion = _segmentDetails[3].Snapshot(),
                    MaskPrepare = _segmentDetails[4].Snapshot(),
                    MaskFeather = _segmentDetails[5].Snapshot(),
                },
                SegmentExecution = _segmentExecution.Snapshot(),
                SourceCapture = new(counts[(int)EventKind.SourceCallback],
                    counts[(int)EventKind.SourceBitmapMissing],
                    counts[(int)EventKind.SourceTimestampMissing],
                    counts[(int)EventKind.SourceTimestampInvalid],
                    _sourceIntervals.Snapshot(), _sourceAges.Snapshot(),
                    _sessionCounts[(int)EventKind.SourceCallback],
                    _sessionCounts[(int)EventKind.SourceBitmapMissing],
                    _sessionCounts[(int)EventKind.SourceTimestampMissing],
                    _sessionCounts[(int)EventKind.SourceTimestampInvalid],
                    _sourceIntervalSamples, _sourceAgeSamples,
                    _sourceIntervalSamples is 0 ? 0 : (double)_sourceIntervalTicks / _sourceIntervalSamples / TimeSpan.TicksPerMillisecond,
                    _sourceAgeSamples is 0 ? 0 : (double)_sourceAgeTicks / _sourceAgeSamples / TimeSpan.TicksPerMillisecond) };
        }
    }

    /// <summary>
    /// The span is indexed by PipelineDropCause value; Unspecified is never counted into it.
    /// </summary>
    private static DropCauseCounts Causes(ReadOnlySpan<long> values) =>
        new(values[(int)PipelineDropCause.CaptureDecimated], values[(int)PipelineDropCause.CapturePoolExhausted],
            values[(int)PipelineDropCause.CaptureFramingFailed], values[(int)PipelineDropCause.SegmentInputDisplaced],
            values[(int)PipelineDropCause.ComposeInputDisplaced], values[(int)PipelineDropCause.MaskPoolExhausted],
            values[(int)PipelineDropCause.CompositedPoolExhausted]);

    /// <summary>Kinds are compact and never retain frame/image references.</summary>
    private enum EventKind
    { Published, SegmentationFailure, BackgroundTransition, CaptureDrop, SegmentDrop,
      /// <summary>
      /// The numeric order matters: RecordDrop adds 3 to a stage to reach CaptureDrop onward, and
      /// both count arrays in this class are sized 18, one slot per kind.
      /// </summary>
      ComposeDrop, PublishDrop, Unused, BackgroundDrop, PublishedPlaceholder,
      CompositionFailure, CaptureArrival, Composed, SourceCallback,
      SourceBitmapMissing, SourceTimestampMissing, SourceTimestampInvalid, MaskReuse }
    /// <summary>
    /// Timestamp comes from the time provider and is compared only through GetElapsedTime.
    /// </summary>
    private readonly record struct Event(long Timestamp, EventKind Kind, PipelineDropCause Cause);

    /// <summary>
    /// Must be called with _gate held. The measurement and session counters are updated before
    /// expiry, so they include every event even when the ring overflows.
    /// </summary>
    private void Record(EventKind kind, PipelineDropCause cause = PipelineDropCause.Unspecified)
    {
        // Recording uses the monotonic provider so wall-clock changes cannot
        // negatively age events or retain them after the configured window.
        _measurement?.RecordEvent((int)kind, cause);
        if(_sessionCounts[(int)kind] < long.MaxValue) _sessionCounts[(int)kind]++;
        if(cause != PipelineDropCause.Unspecified && _sessionCauses[(int)cause] < long.MaxValue) _sessionCauses[(int)cause]++;
        long now = _time.GetTimestamp();
        Expire(now);
        // After expiry a still full ring drops its oldest live event. Example with capacity 4,
        // head 2, count 4: head becomes 3, count 3, and the new event goes to (3 + 3) % 4 = 2, the
        // freed slot.
        if(_count == _events.Length)
        {
            _head = (_head + 1) % _events.Length;
            _count--;
            _overruns++;
        }
        _events[(_head + _count) % _events.Length] = new(now, kind, cause);
        _count++;
    }

    /// <summary>
    /// Events are appended in timestamp order, so removal stops at the first event younger than
    /// Window.
    /// </summary>
    private void Expire(long now)
    {
        while(_count > 0 && _time.GetElapsedTime(_events[_head].Timestamp, now) >= Window)
        {
            _head = (_head + 1) % _events.Length;
            _count--;
        }
    }
}
