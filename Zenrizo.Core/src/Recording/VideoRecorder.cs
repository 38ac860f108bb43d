/*
 * Records composited frames to an MP4 on a dedicated background thread. Start moves the recorder
 * from Idle to Preparing and launches Run, which creates the writer and runs a countdown. Run then
 * samples the newest frame given to Offer at the profile's frame rate, timing each frame from
 * elapsed active time. TogglePause and StopAsync change state under gate and pulse the worker.
 * StopAsync returns a task that completes once Run has saved, discarded or failed the recording,
 * and Run's finally always returns the recorder to Idle.
 */
using Zenrizo.Core.Frames;
using Microsoft.Extensions.Logging;

namespace Zenrizo.Core.Recording;

internal sealed class VideoRecorder
{
    private readonly Func<string, OutputProfile, IVideoRecordingWriter> createWriter;
    private readonly TimeProvider clock;
    private readonly TimeSpan countdown;
    private readonly ILogger<VideoRecorder> logger;
    private readonly object gate = new();
    private RecordingState state;
    private OutputProfile profile;
    private byte[]? latest;
    private bool hasFrame;
    private long start, pausedAt, pausedTicks, countdownStart, resultId, frameVersion;
    private TimeSpan elapsed;
    private string? savedPath, error;
    private Task completion = Task.CompletedTask;

    internal VideoRecorder(Func<string, OutputProfile, IVideoRecordingWriter> createWriter,
        ILogger<VideoRecorder> logger, TimeProvider? clock = null, TimeSpan? countdown = null)
    {
        this.createWriter = createWriter;
        this.logger = logger;
        this.clock = clock ?? TimeProvider.System;
        this.countdown = countdown ?? TimeSpan.FromSeconds(5);
    }

    internal RecordingStatus Status
    {
        get
        {
            lock (gate)
            {
                var liveElapsed = state is RecordingState.Recording or RecordingState.Paused;
                // Remaining countdown rounds up to whole seconds and is clamped at 0 once overdue.
                // For example, with a 5 s countdown and 1.2 s gone, 3.8 becomes 4.
                return new RecordingStatus(
                    state,
                    liveElapsed ? ActiveElapsed() : elapsed,
                    state == RecordingState.Countdown
                        ? Math.Max(0, (int)Math.Ceiling((countdown - clock.GetElapsedTime(countdownStart)).TotalSeconds))
                        : 0,
                    resultId,
                    savedPath,
                    error);
            }
        }
    }

    internal bool Start(string destination, OutputProfile outputProfile)
    {
        lock (gate)
        {
            if (state != RecordingState.Idle)
            {
                return false;
            }

            state = RecordingState.Preparing;
            profile = outputProfile;
            elapsed = TimeSpan.Zero;
            savedPath = error = null;
            hasFrame = false;
            pausedTicks = 0;
            frameVersion = 0;
            var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            completion = done.Task;
            var thread = new Thread(() => Run(destination, outputProfile, done)) { IsBackground = true, Name = "Zenrizo.Recording" };
            try
            {
                thread.Start();
            }
            catch
            {
                // If the thread cannot start, Run never resets state, so it is reset here and the
                // completion task is finished before rethrowing.
                state = RecordingState.Idle;
                done.TrySetResult();
                throw;
            }

            return true;
        }
    }

    internal void Offer(CompositedFrame frame)
    {
        lock (gate)
        {
            // latest is null until Run has allocated its snapshot. Frames of another profile are
            // ignored because the snapshot is sized to the recording profile's byte length.
            if (state != RecordingState.Recording || latest is null || frame.Profile != profile)
            {
                return;
            }

            frame.Pixels.Span.CopyTo(latest);
            hasFrame = true;
            // frameVersion lets the worker tell a new frame from one it has already written when
            // stopping.
            frameVersion++;
            Monitor.PulseAll(gate);
        }
    }

    internal void TogglePause()
    {
        lock (gate)
        {
            if (state == RecordingState.Recording)
            {
                pausedAt = clock.GetTimestamp();
                state = RecordingState.Paused;
            }
            else if (state == RecordingState.Paused)
            {
                // Pause length accumulates so ActiveElapsed can subtract it. hasFrame is cleared
                // so the worker waits for a frame offered after the resume.
                pausedTicks += clock.GetElapsedTime(pausedAt).Ticks;
                hasFrame = false;
                state = RecordingState.Recording;
            }

            Monitor.PulseAll(gate);
        }
    }

    internal Task StopAsync()
    {
        lock (gate)
        {
            // A stop during Preparing or Countdown also moves to Finalizing. Repeated calls return
            // the same pending task.
            if (state is not (RecordingState.Idle or RecordingState.Finalizing))
            {
                if (state is RecordingState.Recording or RecordingState.Paused)
                {
                    // Freezes the duration so the final frame's index uses the time at which stop
                    // was requested.
                    elapsed = ActiveElapsed();
                }

                state = RecordingState.Finalizing;
                Monitor.PulseAll(gate);
            }

            return completion;
        }
    }

    /// <summary>
    /// Returns time since start minus paused time. While paused, it is measured up to pausedAt so
    /// it stops advancing; for example, 10 s since start with 3 s paused gives 7 s.
    /// </summary>
    private TimeSpan ActiveElapsed() => TimeSpan.FromTicks(Math.Max(0,
        clock.GetElapsedTime(start, state == RecordingState.Paused ? pausedAt : clock.GetTimestamp()).Ticks - pausedTicks));

    private void Run(string destination, OutputProfile outputProfile, TaskCompletionSource done)
    {
        string? temporary = null, failure = null, saved = null;
        try
        {
            destination = Path.GetFullPath(destination);
            if (!string.Equals(Path.GetExtension(destination), ".mp4", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Choose an MP4 (.mp4) destination.");
            }

            // Writes to a temporary name in the destination's folder and moves it into place only
            // after the writer completes, so destination is replaced only by a finished file.
            temporary = Path.Combine(Path.GetDirectoryName(destination)!, $".zenrizo-{Guid.NewGuid():N}.mp4");
            using (var writer = createWriter(temporary, outputProfile))
            {
                var buffer = new byte[outputProfile.ByteLength];
                var snapshot = new byte[outputProfile.ByteLength];
                lock (gate)
                {
                    latest = snapshot;
                    // The countdown starts only after the writer exists. A stop that arrived
                    // during setup leaves the state at Finalizing, so the loop exits at once.
                    if (state != RecordingState.Finalizing)
                    {
                        countdownStart = clock.GetTimestamp();
                        state = RecordingState.Countdown;
                    }
                }

                var nextIndex = 0L;
                var written = 0L;
                var lastVersion = -1L;
                while (true)
                {
                    long frameIndex;
                    long presentation;
                    long duration;
                    lock (gate)
                    {
                        var stopping = state == RecordingState.Finalizing;
                        // Finalizing ends the loop unless a frame offered since the last write is
                        // still pending, in which case that frame is written as the final one.
                        if (stopping && (!hasFrame || lastVersion == frameVersion))
                        {
                            break;
                        }

                        if (state == RecordingState.Countdown && clock.GetElapsedTime(countdownStart) >= countdown)
                        {
                            start = clock.GetTimestamp();
                            state = RecordingState.Recording;
                        }

                        // Computes the frame slot for the current time, using decimal to avoid
                        // overflow. At 30/1 fps, 1 s (10,000,000 ticks) gives slot 30.
                        frameIndex = (long)(((decimal)(stopping ? elapsed.Ticks
                            : state == RecordingState.Recording ? ActiveElapsed().Ticks : 0)
                            * outputProfile.FpsNumerator) / (10000000m * outputProfile.FpsDenominator));
                        if (stopping)
                        {
                            // The final frame must never reuse or precede an index already
                            // written.
                            frameIndex = Math.Max(frameIndex, nextIndex);
                        }

                        if (!stopping && (state != RecordingState.Recording || !hasFrame || frameIndex < nextIndex))
                        {
                            // Polls every 10 ms, or sooner when Offer, TogglePause or StopAsync
                            // pulse, until a slot is due and a frame exists.
                            Monitor.Wait(gate, 10);
                            continue;
                        }

                        if (written == 0)
                        {
                            // The first written frame restarts the clock and clears the pause
                            // total, so the file's timeline begins at zero with that frame.
                            start = clock.GetTimestamp();
                            pausedTicks = 0;
                            frameIndex = 0;
                        }

                        presentation = FrameTime(frameIndex, outputProfile);
                        duration = FrameTime(frameIndex + 1, outputProfile) - presentation;
                        // Copies under the lock and encodes outside it, so Offer is not blocked
                        // while the writer runs.
                        latest!.CopyTo(buffer.AsSpan());
                        nextIndex = frameIndex + 1;
                        lastVersion = frameVersion;
                    }

                    writer.Write(buffer, presentation, duration);
                    written++;
                }

                if (written == 0)
                {
                    // When no frame was written, the writer is not completed, finally deletes the
                    // temporary file, and neither a path nor an error is reported.
                    return;
                }

                writer.Complete();
            }

            File.Move(temporary, destination, true);
            saved = destination;
        }
        catch (Exception ex)
        {
            // Logs only the exception type and HRESULT, and reports a fixed message through the
            // status.
            logger.LogError("Recording failed: {ExceptionType}, HRESULT {HResult:X8}", ex.GetType().Name, ex.HResult);
            failure = "Recording could not be saved. Check the destination, free disk space and H.264 encoder availability.";
        }
        finally
        {
            if (temporary is not null)
            {
                try { File.Delete(temporary); }
                catch (Exception ex) { logger.LogWarning("Recording temporary cleanup failed: {ExceptionType}", ex.GetType().Name); }
            }

            // resultId rises on every finish so a caller can tell this outcome from the previous
            // one. done is completed last, after the state is back to Idle.
            lock (gate)
            {
                latest = null;
                hasFrame = false;
                state = RecordingState.Idle;
                savedPath = saved;
                error = failure;
                resultId++;
                done.TrySetResult();
            }
        }
    }

    /// <summary>
    /// Gives a frame's start time in 100 ns ticks, truncated. At 30/1 fps, indices 1, 2 and 3 give
    /// 333,333, 666,666 and 1,000,000, so durations differ by one tick and their sum stays exact.
    /// </summary>
    internal static long FrameTime(long index, OutputProfile profile) =>
        (long)(index * 10000000m * profile.FpsDenominator / profile.FpsNumerator);
}
