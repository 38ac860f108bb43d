/*
 * Plays a decoded video as a background by keeping a small set of decoded frames and handing out
 * scaled copies of them as exclusive leases. `Pump` pulls decoder results into a three-slot native
 * ring, where each slot gets a time relative to the first frame. `SelectFrame` picks the newest
 * ring frame whose time the playback clock has reached. `AcquireFrame` scales that frame into one
 * of three output slots and pins its source so `Pump` cannot overwrite it until `ReleaseFrame`.
 * Pause, restart and looping empty or freeze the ring and request a seek. `Dispose` stops decoding
 * at once but frees native buffers only after the last lease is released.
 */
using System.Diagnostics;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;

namespace Zenrizo.Windows.Video;

internal sealed class VideoBackgroundSource : IPreparedVideoBackgroundSource
{
    /// <summary>
    /// Guards slot bookkeeping, flags and the clock-dependent selection; `renderGate` instead
    /// serializes scaling with buffer disposal, so scaling can run without blocking `Pump`.
    /// </summary>
    private readonly object gate = new();
    private readonly object renderGate = new();
    private readonly MfVideoDecoder decoder;
    private readonly PlaybackClock clock;
    private readonly ScalingMode scaling;
    /// <summary>
    /// Presentation time of the first decoded frame; ring times are stored relative to it and
    /// clamped at zero, so with an origin of 400000 a result at 733333 gets `Pts` 333333.
    /// </summary>
    private readonly long presentationOrigin;
    private readonly FrameScaler scaler;
    private readonly NativeSlot[] ring;
    private readonly NativeSlot first;
    private readonly OutputSlot[] outputs;
    private bool disposed, resourcesDisposed, loop, eos, seekPending, discardPending, failed;
    /// <summary>
    /// While true, `Pump` keeps requesting reads even if the clock reports paused; `Prefill` clears
    /// it and starts the clock.
    /// </summary>
    private bool preparing = true;
    private NativeSlot? pausedFrame;
    /// <summary>
    /// Incremented whenever a slot receives new pixels, so an output slot whose stored generation
    /// differs from its source holds a stale scaled copy.
    /// </summary>
    private long generation;

    internal VideoBackgroundSource(
        MfVideoDecoder decoder, OutputProfile profile, ScalingMode scaling, bool loop,
        TimeProvider? timeProvider = null, Action<BackgroundFrame>? allocationObserver = null)
    {
        this.decoder = decoder;
        this.scaling = scaling;
        this.loop = loop;
        // The decoder must already hold a first result with a frame.
        if (!decoder.TryGetResult(out var first) || !first.HasFrame) throw new InvalidOperationException("The decoder has no first safe frame.");
        presentationOrigin = first.PresentationTime;
        clock = new PlaybackClock(timeProvider);
        // Collects the seven frames (three ring, one first, three output) so the catch block can
        // free every native handle allocated before a failure.
        var allocated = new List<BackgroundFrame>(7);

        void Allocate(BackgroundFrame frame)
        {
            allocated.Add(frame);
            allocationObserver?.Invoke(frame);
        }

        FrameScaler? createdScaler = null;
        try
        {
            createdScaler = new FrameScaler(decoder.NativeProfile.Width, decoder.NativeProfile.Height, profile);
            ring = new NativeSlot[3];
            for (var i = 0; i < ring.Length; i++)
            {
                ring[i] = new NativeSlot(decoder.NativeProfile);
                Allocate(ring[i].Frame);
            }
            // A permanent copy of the first frame at time 0, outside the ring and never rewritten,
            // so `SelectFrame` always has a fallback.
            this.first = new NativeSlot(decoder.NativeProfile) { Valid = true, Generation = ++generation, Pts = 0 };
            Allocate(this.first.Frame);
            outputs = new OutputSlot[3];
            for (var i = 0; i < outputs.Length; i++)
            {
                outputs[i] = new OutputSlot(profile);
                Allocate(outputs[i].Frame);
            }
            decoder.Staging.Pixels.Span.CopyTo(this.first.Frame.Pixels.Span);
            decoder.Staging.Pixels.Span.CopyTo(ring[0].Frame.Pixels.Span);
            ring[0].Valid = true;
            ring[0].Generation = ++generation;
            // Releases the decoder's staging buffer only after both copies are made, letting it
            // produce the next result.
            decoder.Acknowledge();
            scaler = createdScaler;
        }
        catch
        {
            createdScaler?.Dispose();
            foreach (var frame in allocated) frame.Pixels.Handle.Dispose();
            throw;
        }
    }

    public BackgroundMode Mode => BackgroundMode.Video;
    /// <summary>
    /// Frames are handed out only through `AcquireFrame` and `ReleaseFrame`.
    /// </summary>
    public BackgroundFrame Current => throw new InvalidOperationException("Video frames require an exclusive frame lease.");
    public bool Loop { get { lock (gate) return loop; } set { lock (gate) { ObjectDisposedException.ThrowIf(disposed, this); loop = value; } } }
    public bool IsPaused => clock.IsPaused;
    /// <summary>
    /// Reports an error once decoding failed, the decoder's completion task has finished, or its
    /// pending backlog reaches one second.
    /// </summary>
    public BackgroundHealth Health { get { lock (gate) return new(failed || decoder.Completion.IsCompleted || decoder.PendingDuration >= TimeSpan.FromSeconds(1) ? BackgroundHealthKind.Error : BackgroundHealthKind.Healthy); } }
    internal Task Completion => decoder.Completion;
    internal long Position => clock.Position;
    internal long Duration => decoder.Duration;
    internal long SelectedPresentationTime { get { lock (gate) return SelectFrame().Pts; } }
    internal bool EndOfStream { get { lock (gate) return eos; } }

    public BackgroundFrame AcquireFrame()
    {
        lock (renderGate)
        {
            NativeSlot source;
            OutputSlot selected;
            lock (gate)
            {
                ObjectDisposedException.ThrowIf(disposed, this);
                source = SelectFrame();
                OutputSlot? existing = null;
                // A slot already scaled from this same source and generation is shared: it gains
                // another borrow and pin without scaling again.
                foreach (var slot in outputs) if (ReferenceEquals(slot.Source, source) && slot.Generation == source.Generation) { existing = slot; break; }
                if (existing is not null) { existing.Borrows++; source.Pins++; return existing.Frame; }
                OutputSlot? selectedSlot = null;
                foreach (var slot in outputs) if (slot.Borrows == 0) { selectedSlot = slot; break; }
                // With three output slots, at most three distinct scaled frames can be leased at
                // once.
                selected = selectedSlot ?? throw new InvalidOperationException("All bounded scaled video slots are borrowed.");
                source.Pins++;
                selected.Source = source;
                selected.Generation = source.Generation;
                selected.Borrows = 1;
            }
            // Scaling runs outside `gate` but inside `renderGate`, so `Pump` keeps decoding while
            // `DisposeBuffers` waits for the scale to finish.
            try { scaler.Scale(source.Frame, selected.Frame, scaling); }
            catch
            {
                bool finish;
                lock (gate)
                {
                    selected.Borrows = 0;
                    selected.Source = null;
                    source.Pins--;
                    finish = disposed && NoOutputBorrows();
                }
                if (finish)
                    DisposeBuffers();
                throw;
            }
            return selected.Frame;
        }
    }

    public void ReleaseFrame(BackgroundFrame frame)
    {
        bool finish;
        lock (gate)
        {
            OutputSlot? selected = null;
            // Leases are matched by frame reference, so an unknown frame or a second release of
            // the same lease throws.
            foreach (var slot in outputs) if (ReferenceEquals(slot.Frame, frame)) { selected = slot; break; }
            if (selected is null) throw new InvalidOperationException("Unknown video frame lease.");
            if (selected.Borrows == 0) throw new InvalidOperationException("Video frame lease was already released.");
            selected.Borrows--;
            selected.Source!.Pins--;
            // After `Dispose`, the release that drops the last borrow frees the buffers.
            finish = disposed && NoOutputBorrows();
        }
        if (finish)
            DisposeBuffers();
    }

    /// <summary>
    /// Callers hold `gate`. Example: at position 500 with valid ring times 0, 333 and 666, the slot
    /// at 333 is chosen; if no valid slot has reached the position, the first frame is used.
    /// </summary>
    private NativeSlot SelectFrame()
    {
        if (pausedFrame is not null) return pausedFrame;
        var position = clock.Position;
        var selected = first;
        foreach (var slot in ring)
        {
            if (!slot.Valid || slot.Pts > position) continue;
            if (slot.Pts >= selected.Pts) selected = slot;
        }
        return selected;
    }

    /// <summary>
    /// Fills the ring before playback, stopping when all three slots are valid, decoding fails, the
    /// stream ends, the time budget runs out or cancellation is requested. `Pump` always runs at
    /// least once, even with a zero budget.
    /// </summary>
    internal void Prefill(TimeSpan remaining, CancellationToken cancellationToken)
    {
        var started = Stopwatch.GetTimestamp();
        try
        {
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Pump();
                lock (gate)
                {
                    var filled = 0;
                    foreach (var slot in ring) if (slot.Valid) filled++;
                    if (filled == ring.Length || failed || eos) break;
                }
                if (Stopwatch.GetElapsedTime(started) >= remaining) break;
                Thread.Sleep(1);
            }
        }
        finally { lock (gate) { preparing = false; clock.Start(); } }
    }

    public void Pump()
    {
        lock (gate)
        {
            if (disposed || failed) return;
            // A backlog of one second or more is treated as a failure, and decoding stops for
            // good.
            if (decoder.PendingDuration >= TimeSpan.FromSeconds(1)) { failed = true; decoder.Dispose(); return; }
            // On looping, once the position reaches the duration, the clock origin is adjusted by
            // one duration and the ring is emptied before the seek back.
            if (loop && clock.Position >= decoder.Duration)
            {
                clock.AdjustOrigin(decoder.Duration);
                ResetRing();
                // Seeking requires no pending samples. Once the bounded backlog
                // has drained, discard completed results until the acknowledgement
                // boundary, then request the required loop seek.
                seekPending = true;
                eos = false;
                // A read already in flight would deliver a frame from before the seek, so the next
                // result is acknowledged and dropped.
                discardPending = decoder.HasOutstanding;
            }
            if (decoder.TryGetResult(out var result))
            {
                if (discardPending) { decoder.Acknowledge(); discardPending = false; }
                else
                {
                    if (result.Error is not null) { failed = true; decoder.Dispose(); return; }
                    if (result.HasFrame)
                    {
                        var slot = FindWritable();
                        // Returning without acknowledging leaves the result in the decoder, so it
                        // is copied on a later `Pump` once a slot frees up.
                        if (slot is null) return;
                        decoder.Staging.Pixels.Span.CopyTo(slot.Frame.Pixels.Span);
                        slot.Valid = true;
                        slot.Pts = Math.Max(0, result.PresentationTime - presentationOrigin);
                        slot.Generation = ++generation;
                    }
                    // End of stream stays set until a loop or `Restart` clears it.
                    eos |= result.EndOfStream;
                    decoder.Acknowledge();
                }
            }
            // No new read is issued while paused (unless preparing or seeking), after end of
            // stream without a pending seek, or when no ring slot can take the result.
            if ((clock.IsPaused && !preparing && !seekPending) || (eos && !seekPending) || FindWritable() is null) return;
            // The seek request stays pending until `RequestRead` accepts it.
            if (decoder.RequestRead(seekPending)) seekPending = false;
        }
    }

    /// <summary>
    /// An unpinned empty slot is taken first. Otherwise the oldest unpinned frame strictly older
    /// than the selected one is evicted. Example: with 333 selected and slots at 0, 333 and 666,
    /// the slot at 0 is reused. Pinned, selected and newer frames are never overwritten, so the
    /// result may be null.
    /// </summary>
    private NativeSlot? FindWritable()
    {
        var selected = SelectFrame();
        NativeSlot? evicted = null;
        foreach (var slot in ring)
        {
            if (slot.Pins != 0) continue;
            if (!slot.Valid) return slot;
            if (ReferenceEquals(slot, selected) || slot.Pts >= selected.Pts) continue;
            if (evicted is null || slot.Pts < evicted.Pts) evicted = slot;
        }
        return evicted;
    }

    private void ResetRing()
    {
        // Only validity is cleared; pinned slots keep their pixels for existing leases, and
        // rewrites bump the generation so stale scaled copies are not reused.
        foreach (var slot in ring) slot.Valid = false;
    }

    public void Pause()
    {
        lock (gate)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            clock.Pause();
            // Freezes the shown frame and pins it so `Pump` cannot overwrite it while paused; a
            // second `Pause` does not pin again.
            if (pausedFrame is null)
            {
                pausedFrame = SelectFrame();
                pausedFrame.Pins++;
            }
        }
    }

    public void Resume()
    {
        lock (gate)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            if (pausedFrame is not null) { pausedFrame.Pins--; pausedFrame = null; }
            clock.Resume();
        }
    }

    public void Restart()
    {
        lock (gate)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            var paused = clock.IsPaused;
            if (pausedFrame is not null) { pausedFrame.Pins--; pausedFrame = null; }
            clock.Restart();
            ResetRing();
            // A paused restart shows the first frame, because the ring has just been emptied.
            if (paused) { pausedFrame = first; first.Pins++; }
            seekPending = true;
            discardPending = decoder.HasOutstanding;
            eos = false;
        }
        // Called after leaving the lock so the seek read is requested immediately.
        Pump();
    }

    public void Dispose()
    {
        bool finish;
        lock (gate)
        {
            // Repeated calls do nothing; the decoder stops now, but buffers still leased wait for
            // the last `ReleaseFrame`.
            if (disposed) return;
            disposed = true; clock.Pause();
            if (pausedFrame is not null) { pausedFrame.Pins--; pausedFrame = null; }
            decoder.Dispose();
            finish = NoOutputBorrows();
        }
        if (finish)
            DisposeBuffers();
    }

    private bool NoOutputBorrows()
    {
        foreach (var slot in outputs)
            if (slot.Borrows != 0) return false;
        return true;
    }

    private void DisposeBuffers()
    {
        // Waits for an already-running scaler to finish borrowed native memory.
        lock (renderGate)
        {
            lock (gate)
            {
                // Ensures the native buffers are freed only once, whichever path reaches here
                // first.
                if (resourcesDisposed) return;
                resourcesDisposed = true;
            }
            scaler.Dispose();
            first.Frame.Pixels.Handle.Dispose();
            foreach (var slot in ring) slot.Frame.Pixels.Handle.Dispose();
            foreach (var slot in outputs) slot.Frame.Pixels.Handle.Dispose();
        }
    }

    private sealed class NativeSlot(OutputProfile profile)
    {
        internal readonly BackgroundFrame Frame = new(profile);
        internal bool Valid;
        internal long Pts;
        internal long Generation;
        /// <summary>
        /// Counts output leases scaled from this slot plus the pause hold; a nonzero count blocks
        /// `FindWritable` from overwriting it.
        /// </summary>
        internal int Pins;
    }

    private sealed class OutputSlot(OutputProfile profile)
    {
        internal readonly BackgroundFrame Frame = new(profile);
        /// <summary>
        /// Together with `Generation`, records which native content this scaled frame was made
        /// from.
        /// </summary>
        internal NativeSlot? Source;
        internal long Generation;
        internal int Borrows;
    }
}
