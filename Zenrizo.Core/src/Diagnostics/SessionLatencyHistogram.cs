namespace Zenrizo.Core.Diagnostics;

// Cumulative session latency distribution with 100 us buckets from 0 to 1 s.
// Recording is one O(1) increment per frame. P50/P95/P99 are derived only
// when a bounded summary is emitted.
// A value is attributed to the containing bucket; its uncertainty is the
// reported 0.1 ms bucket width.
internal readonly record struct SessionLatencyDistribution(
    long Count,
    long AboveRangeCount,
    double? P50Milliseconds,
    double? P95Milliseconds,
    double? P99Milliseconds)
{
    public double BucketWidthMilliseconds => SessionLatencyHistogram.BucketWidthMilliseconds;
    public double UpperBoundMilliseconds => SessionLatencyHistogram.UpperBoundMilliseconds;
}

internal sealed class SessionLatencyHistogram
{
    public const double BucketWidthMilliseconds = 0.1;
    public const double UpperBoundMilliseconds = 1000;

    private const long BucketWidthTicks =
        TimeSpan.TicksPerMillisecond / 10;
    /// <summary>
    /// 1000 / 0.1 gives 10000, the index of the bucket that ends at exactly 1 s.
    /// </summary>
    private const int LastFiniteBucket = (int)(UpperBoundMilliseconds / BucketWidthMilliseconds);

    // Index LastFiniteBucket is exactly 1 s; LastFiniteBucket+1 is above the
    // represented range and is retained rather than silently discarded.
    private readonly long[] _buckets = new long[LastFiniteBucket + 2];
    private long _count;

    public void Record(TimeSpan latency)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(latency.Ticks);
        // Rounds up to the bucket whose upper edge covers the value: 250 us is 2500 ticks, giving
        // bucket 3 (0.3 ms), and 0 stays in bucket 0. Anything over 1 s lands in the overflow
        // bucket.
        int bucket = (int)Math.Min(
            latency.Ticks / BucketWidthTicks +
            (latency.Ticks % BucketWidthTicks == 0 ? 0 : 1),
            LastFiniteBucket + 1);
        if (_buckets[bucket] < long.MaxValue) _buckets[bucket]++;
        if (_count < long.MaxValue) _count++;
    }

    public SessionLatencyDistribution Snapshot()
    {
        if (_count == 0)
        {
            return new(0, 0, null, null, null);
        }

        long p50Rank = Rank(50);
        long p95Rank = Rank(95);
        long p99Rank = Rank(99);
        double? p50 = null;
        double? p95 = null;
        double? p99 = null;
        long seen = 0;
        for (int bucket = 0; bucket <= LastFiniteBucket; bucket++)
        {
            long value = _buckets[bucket];
            // Saturating add, so the running total cannot wrap past long.MaxValue.
            seen = value > long.MaxValue - seen ? long.MaxValue : seen + value;
            // Reports each bucket's upper edge, so a percentile is an upper bound within 0.1 ms.
            double upperBound = bucket * BucketWidthMilliseconds;
            if (p50 is null && seen >= p50Rank) p50 = upperBound;
            if (p95 is null && seen >= p95Rank) p95 = upperBound;
            // p99 has the highest rank, so once it is reached p50 and p95 are already set. A
            // percentile whose rank falls in the overflow bucket stays null.
            if (seen >= p99Rank)
            {
                p99 = upperBound;
                break;
            }
        }

        return new(
            _count,
            _buckets[^1],
            p50,
            p95,
            p99);
    }

    /// <summary>
    /// Lists nonzero buckets as "index:count", overflow included; an empty histogram gives "Empty".
    /// </summary>
    public string SnapshotBins()
    {
        var result = new System.Text.StringBuilder();
        for (int bucket = 0; bucket < _buckets.Length; bucket++)
        {
            if (_buckets[bucket] == 0) continue;
            if (result.Length != 0) result.Append(',');
            result
                .Append(bucket.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .Append(':')
                .Append(_buckets[bucket].ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        return result.Length == 0 ? "Empty" : result.ToString();
    }

    // Nearest-rank percentile: ceil(percentage * Count / 100), using an exact
    // multiplication split rather than widening through arbitrary precision.
    private long Rank(int percentage)
        => _count / 100 * percentage + ((_count % 100) * percentage + 99) / 100;
}
