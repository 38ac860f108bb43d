namespace Zenrizo.Core.Diagnostics;

/// <summary>
/// A bounded sample of latencies recorded within a time window. Once the store is full it keeps a
/// deterministic uniform sample (reservoir sampling with a fixed-seed generator), and every
/// latency that is not kept, or is displaced, counts as a sample overrun. Not synchronized.
/// </summary>
internal sealed class LatencyHistogram
{
    internal const int DefaultCapacity = 2048;
    private const ulong Seed = 0x9E3779B97F4A7C15;

    private readonly TimeProvider _time;
    private readonly TimeSpan _window;
    private readonly long[] _timestamps;
    private readonly long[] _ticks;
    private int _count;
    // Observations competing for the store since it last had room.
    private long _seen;
    private long _oldest;
    private ulong _state = Seed;

    internal LatencyHistogram(TimeProvider time)
        : this(time, DefaultCapacity, PipelineMetrics.Window)
    {
    }

    internal LatencyHistogram(TimeProvider time, int capacity, TimeSpan window)
    {
        ArgumentNullException.ThrowIfNull(time);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(capacity);
        ArgumentOutOfRangeException.ThrowIfLessThanOrEqual(window, TimeSpan.Zero);
        _time = time;
        _window = window;
        _timestamps = new long[capacity];
        _ticks = new long[capacity];
    }

    internal long SampleOverruns { get; private set; }

    internal void Record(TimeSpan latency)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(latency.Ticks);
        long now = _time.GetTimestamp();
        Expire(now);
        if (_count < _ticks.Length)
        {
            if (_count == 0)
                _oldest = now;
            _timestamps[_count] = now;
            _ticks[_count++] = latency.Ticks;
            _seen = _count;
            return;
        }

        // Algorithm R: the n-th competing observation replaces a random slot with probability
        // capacity / n. Either the new latency or the one it displaces is lost.
        _seen++;
        long slot = (long)(Next() % (ulong)_seen);
        if (slot < _ticks.Length)
        {
            _timestamps[slot] = now;
            _ticks[slot] = latency.Ticks;
        }
        SampleOverruns = SampleOverruns == long.MaxValue ? long.MaxValue : SampleOverruns + 1;
    }

    internal LatencyPercentiles Snapshot()
    {
        Expire(_time.GetTimestamp());
        if (_count == 0)
            return default;
        long[] sorted = _ticks[.._count];
        Array.Sort(sorted);
        return new(_count, Percentile(sorted, 50), Percentile(sorted, 95));
    }

    // Nearest rank: the ceil(p * n / 100)-th smallest value.
    private static double Percentile(long[] sorted, int percentage)
    {
        int rank = (int)(((long)sorted.Length * percentage + 99) / 100);
        return (double)sorted[Math.Max(rank, 1) - 1] / TimeSpan.TicksPerMillisecond;
    }

    private void Expire(long now)
    {
        if (_count == 0 || _window == TimeSpan.MaxValue || _time.GetElapsedTime(_oldest, now) < _window)
            return;
        int kept = 0;
        long oldest = now;
        for (int i = 0; i < _count; i++)
        {
            if (_time.GetElapsedTime(_timestamps[i], now) >= _window)
                continue;
            _timestamps[kept] = _timestamps[i];
            _ticks[kept++] = _ticks[i];
            oldest = Math.Min(oldest, _timestamps[i]);
        }
        // After an expiry the reservoir restarts from what is left, so later samples are uniform
        // over the window that remains rather than over expired history.
        if (kept < _count)
            _seen = kept;
        _count = kept;
        _oldest = oldest;
    }

    // SplitMix64.
    private ulong Next()
    {
        ulong z = _state += 0x9E3779B97F4A7C15;
        z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9;
        z = (z ^ (z >> 27)) * 0x94D049BB133111EB;
        return z ^ (z >> 31);
    }
}
