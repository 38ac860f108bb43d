using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Pipeline.Sources;

/// <summary>
/// Produces the clock-driven video-file feed: no documents or device references are involved and
/// every retained allocation comes from the supplied deterministic capture pool.
/// </summary>
internal sealed class SyntheticFeedSource : IVideoSource
{
    internal const string Description = "Video file feed";

    private readonly FramePool<CapturedFrame> _pool;
    private readonly TimeProvider _clock;
    private readonly PipelineMetrics? _metrics;
    private readonly IFeedTickScheduler _scheduler;
    private readonly bool[] _cleared;
    private readonly object _gate = new();

    private IAsyncDisposable? _ticking;
    private Task _retirement = Task.CompletedTask;
    private long _startTimestamp;
    private long _nextFrame;
    private long _frameTicksNumerator;
    private long _frameTicksDenominator = 1;
    private long _emitted;
    private long _skipped;
    private bool _disposed;

    /// <param name="pool">Capture-stage pool; the synthetic feed never copies, it fills and hands its slot away.</param>
    /// <param name="clock">Frame deadlines. <see langword="null"/> uses the system clock.</param>
    /// <param name="metrics">The capture-arrival sink; publishing only a count carries no frame bytes.</param>
    /// <param name="scheduler">Overrides the timer thread with a caller-driven clock; internal seam for the exhaustion contender tests.</param>
    internal SyntheticFeedSource(
        FramePool<CapturedFrame> pool,
        TimeProvider? clock = null,
        PipelineMetrics? metrics = null,
        IFeedTickScheduler? scheduler = null)
    {
        ArgumentNullException.ThrowIfNull(pool);
        _pool = pool;
        _clock = clock ?? TimeProvider.System;
        _metrics = metrics;
        _scheduler = scheduler ?? new TimeProviderTickScheduler(_clock);
        _cleared = new bool[pool.Capacity];
    }

    public Action<CapturedFrame>? FrameArrived { get; set; }

    public Action<ZenrizoError>? Failed { get; set; }

    public string CaptureModeDescription => Description;

    /// <summary>Completes once the tick scheduler has been stopped; completes immediately when no run was started.</summary>
    public Task RetirementCompletion
    {
        get { lock (_gate) return _retirement; }
    }

    /// <summary>Frames emitted since the run began (diagnostics and tests).</summary>
    internal long EmittedFrames
    {
        get { lock (_gate) return _emitted; }
    }

    /// <summary>Frame slots skipped because the scheduler lapsed past one or more deadlines.</summary>
    internal long SkippedFrames
    {
        get { lock (_gate) return _skipped; }
    }

    public Task StartAsync(CaptureRequest request, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(request);
        cancellationToken.ThrowIfCancellationRequested();

        var profile = request.PreferredProfile;
        lock (_gate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            if (_ticking is not null)
                throw new InvalidOperationException("The feed source is already started.");

            // A frame is due at sequence n / (numerator / denominator) seconds. Comparing
            // integer tick counts against that product decides the cadence; dividing per frame
            // would accumulate rounding drift on long runs.
            _frameTicksNumerator = checked(_clock.TimestampFrequency * profile.FpsDenominator);
            _frameTicksDenominator = profile.FpsNumerator;
            _startTimestamp = _clock.GetTimestamp();
            _nextFrame = 0;

            // This period only sizes the wakeups; emission itself is decided by the exact rational
            // deadlines in Tick.
            var tickPeriod = TimeSpan.FromTicks(
                TimeSpan.TicksPerSecond * profile.FpsDenominator / profile.FpsNumerator);
            _ticking = _scheduler.Start(Tick, tickPeriod);
        }

        return Task.CompletedTask;
    }

    /// <summary>One wakeup: emit at most one frame whose deadline has passed, then reschedule.</summary>
    internal TimeSpan Tick()
    {
        CapturedFrame? frame;
        Action<CapturedFrame>? delivery;
        TimeSpan delay;
        lock (_gate)
        {
            // Late callbacks after Dispose return an infinite delay and do nothing.
            if (_disposed || _ticking is null)
                return Timeout.InfiniteTimeSpan;

            // Elapsed is measured from the start timestamp, so deadlines stay anchored to the
            // first tick and never drift with late wakeups.
            var elapsed = _clock.GetTimestamp() - _startTimestamp;
            if (elapsed < Deadline(_nextFrame))
                return Until(_nextFrame, elapsed);

            // Index of the latest frame whose deadline has passed. Int128 keeps the product from
            // overflowing on long runs at high timestamp frequencies.
            var current = (long)((Int128)elapsed * _frameTicksDenominator / _frameTicksNumerator);
            // A lag of one slot is emitted normally; only a lag of two or more is counted as
            // skipped and jumped over. For example, with the next frame at 5 and current at 8,
            // three slots are skipped and frame 8 is emitted next.
            if (current - _nextFrame >= 2)
            {
                _skipped += current - _nextFrame;
                _nextFrame = current;
            }

            _nextFrame++;
            delay = Until(_nextFrame, elapsed);

            // Renting happens under the gate, so a tick never rents after Dispose has set the
            // disposed flag.
            frame = _pool.Rent();
            if (frame is null)
            {
                // Exhaustion still counts as an arrival, so the drop ratio reflects every due
                // slot. The advanced sequence means the slot is lost rather than retried.
                _metrics?.RecordCaptureArrival();
                _metrics?.RecordDrop(
                    PipelineStage.Capture, PipelineDropCause.CapturePoolExhausted);
                return delay;
            }

            // A reused slot may carry another device's bytes, and this source advertises an
            // all-zero frame; clear each slot once so the same zeros identify every reuse.
            if (!_cleared[frame.PoolIndex])
            {
                // Each slot's bytes are only zeroed on its first rent; later rents rely on no
                // consumer writing into the capture buffer.
                frame.Pixels.Span.Clear();
                _cleared[frame.PoolIndex] = true;
            }

            // The synthetic feed is a deterministic generator with no wall-clock device
            // timeline: its documented timestamp baseline is zero.
            frame.CaptureTimestamp = 0;
            frame.DeviceId = string.Empty;
            // The handler is read under the gate but invoked outside it, so a subscriber may call
            // back into this source without deadlocking.
            delivery = FrameArrived;
            _emitted++;
        }

        if (delivery is null)
        {
            // With no subscriber, the slot goes straight back so the pool does not drain.
            frame.Return();
            return delay;
        }

        delivery(frame);   // the frame retires through its own pooled lineage
        return delay;
    }

    /// <summary>Tick deadline of <paramref name="frame"/>, truncated to stopwatch ticks.</summary>
    private long Deadline(long frame) =>
        (long)((Int128)frame * _frameTicksNumerator / _frameTicksDenominator);

    /// <summary>Remaining time to <paramref name="frame"/>'s deadline from <paramref name="elapsed"/>, truncated.</summary>
    private TimeSpan Until(long frame, long elapsed) =>
        TimeSpan.FromTicks(
            (long)((Int128)(Deadline(frame) - elapsed) * TimeSpan.TicksPerSecond /
                _clock.TimestampFrequency));

    public void Dispose()
    {
        IAsyncDisposable? ticking;
        lock (_gate)
        {
            if (_disposed)
                return;

            _disposed = true;
            ticking = _ticking;
            // Clearing the ticking handle makes a second Dispose and any in-flight Tick see the
            // source as stopped.
            _ticking = null;
        }

        if (ticking is null)
            return;

        // The timer must be fully stopped before the pool is disposed: no callback may rent
        // a frame concurrently with pool teardown.
        var retirement = ticking.DisposeAsync().AsTask();
        lock (_gate) _retirement = retirement;
    }
}

/// <summary>
/// Periodic scheduling backed by <see cref="TimeProvider.CreateTimer"/>. Disposal stops the
/// timer and waits for any callback already in flight, satisfying the scheduler contract.
/// </summary>
internal sealed class TimeProviderTickScheduler : IFeedTickScheduler
{
    /// <summary>.NET's millisecond timer resolution lower bound; shorter cadences are simply lapsed.</summary>
    private static readonly TimeSpan MinimumTick = TimeSpan.FromMilliseconds(1);

    private readonly TimeProvider _clock;

    public TimeProviderTickScheduler(TimeProvider clock)
    {
        _clock = clock;
    }

    public IAsyncDisposable Start(Func<TimeSpan> tick, TimeSpan framePeriod)
    {
        ArgumentNullException.ThrowIfNull(tick);

        // Wake at twice the frame rate: each wakeup emits at most one frame, so the
        // delivered cadence tracks the nominal profile rate.
        var interval = framePeriod / 2;
        if (interval < MinimumTick)
            interval = MinimumTick;

        return _clock.CreateTimer(
            static state => ((Func<TimeSpan>)state!)(),
            tick,
            TimeSpan.Zero,
            interval);
    }
}
