/*
 * Keeps a time-bounded ring of per-frame scheduling samples alongside cumulative session tallies,
 * and turns both into SegmentExecutionDiagnostics. Record first expires samples older than the
 * window. If the ring is still full, it evicts the oldest sample. It then appends the new sample
 * and bumps the session counters. Snapshot expires again and rebuilds the window counts from the
 * samples that remain. Expiry walks from the head, so samples must arrive in timestamp order.
 */
using Zenrizo.Core.Pipeline;

namespace Zenrizo.Core.Diagnostics;

internal sealed class SegmentExecutionWindow
{
    // Bounds the per-CPU tallies.
    internal const int TrackedProcessors = 256;

    private readonly TimeProvider _time;
    private readonly TimeSpan _window;
    /// <summary>
    /// Circular buffer: the live samples are the _count entries starting at _head, wrapping modulo
    /// the capacity.
    /// </summary>
    private readonly Sample[] _samples;
    /// <summary>
    /// Indexed by the byte value of ProcessorKind, so every kind's value must be below 3.
    /// </summary>
    private readonly long[] _sessionKinds = new long[3];
    private readonly long[] _sessionProcessors = new long[TrackedProcessors];
    private int _head;
    private int _count;
    private int _lastProcessor = -1;

    internal SegmentExecutionWindow(
        TimeProvider time, TimeSpan window, int capacity = 8192)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(capacity);
        _time = time;
        _window = window;
        _samples = new Sample[capacity];
    }

    internal long SampleOverruns { get; private set; }

    // Worker thread only (the single consumer in CaptureSession.Produce).
    internal void Record(ProcessorSample processor, int bandRows)
    {
        var now = _time.GetTimestamp();
        Expire(now);
        // A full ring drops its oldest sample so the new one fits, and counts the loss. For
        // example, capacity 2 holding A,B with head 0 moves head to 1 and count to 1, and the new
        // sample lands at (1+1)%2=0.
        if (_count == _samples.Length)
        {
            _head = (_head + 1) % _samples.Length;
            _count--;
            SampleOverruns++;
        }

        _samples[(_head + _count) % _samples.Length] = new(
            now, processor.Index, processor.Kind, bandRows);
        _count++;
        _lastProcessor = processor.Index;
        Increment(ref _sessionKinds[((byte)processor.Kind)]);
        // Session tallies skip indexes outside 0..255, and Increment saturates at long.MaxValue
        // instead of wrapping.
        if (processor.Index is >= 0 and < TrackedProcessors)
        {
            Increment(ref _sessionProcessors[processor.Index]);
        }
    }

    internal SegmentExecutionDiagnostics Snapshot()
    {
        Expire(_time.GetTimestamp());
        Span<long> kinds = stackalloc long[3];
        Span<long> processors = stackalloc long[TrackedProcessors];
        kinds.Clear();
        processors.Clear();
        long bandRows = 0;
        long reports = 0;
        // Stays -1 when no sample reported band rows; negative BandRows values count as not
        // reported.
        int bandMax = -1;
        for (int i = 0; i < _count; i++)
        {
            var sample = _samples[(_head + i) % _samples.Length];
            kinds[(byte)sample.Kind]++;
            // The uint cast turns a negative index into a large value, so one compare rejects both
            // too-small and too-large indexes.
            if ((uint)sample.Processor < TrackedProcessors)
            {
                processors[sample.Processor]++;
            }
            if (sample.BandRows >= 0)
            {
                bandRows += sample.BandRows;
                reports++;
                if (sample.BandRows > bandMax)
                {
                    bandMax = sample.BandRows;
                }
            }
        }

        // When the window is empty, LastProcessor and the band mean report -1, even though
        // _lastProcessor still holds the last recorded index.
        return new(
            kinds[(int)ProcessorKind.Performance],
            kinds[(int)ProcessorKind.Efficiency],
            kinds[(int)ProcessorKind.Unknown],
            Describe(processors),
            _count == 0 ? -1 : _lastProcessor,
            reports == 0 ? -1 : (double)bandRows / reports,
            bandMax,
            _sessionKinds[(int)ProcessorKind.Performance],
            _sessionKinds[(int)ProcessorKind.Efficiency],
            _sessionKinds[(int)ProcessorKind.Unknown],
            Describe(_sessionProcessors));
    }

    /// <summary>
    /// Lists only nonzero entries as index:count, comma separated. For example, counts {0,5,0,2}
    /// give "1:5,3:2", and all zeros give an empty string.
    /// </summary>
    private static string Describe(ReadOnlySpan<long> counts)
    {
        var text = new System.Text.StringBuilder();
        for (int i = 0; i < counts.Length; i++)
        {
            if (counts[i] == 0)
            {
                continue;
            }
            if (text.Length > 0) text.Append(',');
            text.Append(System.Globalization.CultureInfo.InvariantCulture,
                $"{i}:{counts[i]}");
        }
        return text.ToString();
    }

    private static void Increment(ref long value)
    {
        if (value < long.MaxValue) value++;
    }

    private void Expire(long now)
    {
        // Drops samples whose age has reached the window and stops at the first younger one.
        while (_count > 0 && _time.GetElapsedTime(_samples[_head].Timestamp, now) >= _window)
        {
            _head = (_head + 1) % _samples.Length;
            _count--;
        }
    }

    private readonly record struct Sample(
        long Timestamp,
        int Processor,
        ProcessorKind Kind,
        int BandRows);
}
