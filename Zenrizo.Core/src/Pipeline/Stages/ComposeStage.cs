/*
 * Runs composition on its own thread. Each segmented raw/mask pair read from the input handoff is
 * blended with the current background into a pooled frame and committed to the run context; a
 * cached placeholder is committed instead when there is no mask or the blend fails. Queued control
 * actions run before any frame work. If the context refuses a composed frame before authorization,
 * the frame is held as pending and committed once Authorize wakes the loop. Finish then releases
 * pending, input and compositor and completes Completion.
 */
using System.Collections.Concurrent;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Transport;

namespace Zenrizo.Core.Pipeline.Stages;

/// <summary>
/// Consumes the preserved raw/mask pair independently of capture. A failing
/// background blend falls back to the sole raw frame and can invalidate the
/// run after repeated failure.
/// </summary>
internal sealed class ComposeStage
{
    /// <summary>
    /// This is null only for the parameterless instance, whose loop has no input and only runs
    /// queued control actions.
    /// </summary>
    private readonly PipelineRunContext? context;
    private readonly ICompositor? compositor;
    private readonly IBackgroundProvider? backgrounds;
    private readonly FrameHandoff<SegmentedFrame>? input;
    private readonly ConcurrentQueue<Action> control = [];
    private readonly AutoResetEvent wake = new(false);
    private readonly object wakeGate = new();
    private readonly TaskCompletionSource completed = new(
        TaskCreationOptions.RunContinuationsAsynchronously);
    private bool exited;
    private bool started;
    private readonly CompositedFrame? placeholder;
    private volatile bool stopped;
    /// <summary>
    /// A composed frame owned by this stage while it waits for authorization; while it is set, no
    /// new input is read until it is committed or discarded.
    /// </summary>
    private CompositedFrame? pending;
    private int consecutiveFailures;

    internal ComposeStage()
    {
        Start(null);
    }

    internal ComposeStage(
        PipelineRunContext context,
        ICompositor compositor,
        IBackgroundProvider backgrounds,
        FrameHandoff<SegmentedFrame> input)
    {
        this.context = context;
        this.compositor = compositor;
        this.backgrounds = backgrounds;
        this.input = input;
        var profile = context.Options.CaptureRequest.PreferredProfile;
        // The 720p30 and 1080p30 placeholders come from the shared static generator; any other
        // profile gets one from PlaceholderGenerator.CreateCached.
        placeholder = profile == OutputProfile.Profile720p30 || profile == OutputProfile.Profile1080p30
            ? placeholders.GetCached(profile)
            : PlaceholderGenerator.CreateCached(profile);
    }

    internal Task Completion => completed.Task;

    internal event Action<Exception>? Failed;

    internal void Start(Action<Thread>? startThread = null)
    {
        var thread = new Thread(Run)
        {
            Name = "Zenrizo.Compose",
            IsBackground = true,
            Priority = ThreadPriority.AboveNormal
        };
        if (startThread is null) thread.Start();
        else startThread(thread);
        started = true;
    }

    /// <summary>
    /// Lets a stage whose thread never started still release its input and compositor and complete,
    /// so waiters on Completion are not left pending.
    /// </summary>
    internal void CompleteUnstarted()
    {
        if (!started && !Completion.IsCompleted) Finish();
    }

    internal void Enqueue(Action action)
    {
        lock (wakeGate)
        {
            ObjectDisposedException.ThrowIf(stopped || exited, this);
            control.Enqueue(action);
            wake.Set();
        }
    }

    internal void Wake()
    {
        // The signal is skipped after exit because the event has been disposed by then.
        lock (wakeGate) if (!exited) wake.Set();
    }

    internal void Authorize() => Wake();

    internal void Stop() { stopped = true; Wake(); }
    /// <summary>
    /// This only wakes the loop; the loop stops on its own when it observes context cancellation.
    /// </summary>
    internal void Cancel() { Wake(); }

    private void Run()
    {
        try
        {
            context?.Metrics.SetThreadPlacement(
                PipelineStage.Compose,
                context.ThreadPlacement.ApplyToCurrentThread());
            while (!stopped &&
                   context?.Cancellation.IsCancellationRequested != true)
            {
                if (control.TryDequeue(out var action))
                {
                    try { action(); }
                    catch (Exception exception) { Failed?.Invoke(exception); }
                    continue;
                }
                if (pending is not null)
                {
                    if (!context!.IsCurrent)
                    {
                        pending.Return();
                        pending = null;
                    }
                    else if (context.IsAuthorized)
                    {
                        context.TryCommit(pending, true);
                        pending.Return();
                        pending = null;
                    }
                    else
                    {
                        // Waits without reading input, so the held frame keeps its place until
                        // Authorize or Cancel signals.
                        wake.WaitOne();
                        continue;
                    }
                }
                if (input?.TryRead(out var pair) == true)
                    Process(pair);
                else
                    wake.WaitOne();
            }
        }
        catch (Exception exception)
        {
            // The parameterless instance has no context to fault, so its failure goes to
            // Completion instead.
            if (context is null) completed.TrySetException(exception);
            else context.Fault(new PipelineFault(
                FaultReason.ProcessingFailed,
                ErrorCatalog.Create(
                    ErrorCode.ProcessingFailed,
                    exception.GetType().Name)));
        }
        finally { Finish(); }
    }

    private void Finish()
    {
        try
        {
            pending?.Return();
            pending = null;
            input?.Dispose();
            if (compositor is IDisposable disposable) disposable.Dispose();
        }
        catch (Exception exception) { context?.Fault(new PipelineFault(
            FaultReason.ProcessingFailed,
            ErrorCatalog.Create(
                ErrorCode.ProcessingFailed,
                exception.GetType().Name))); }
        finally
        {
            // Exit and disposal happen under the gate, so Wake and Enqueue cannot touch a disposed
            // event.
            lock (wakeGate) { exited = true; wake.Dispose(); }
            completed.TrySetResult();
        }
    }

    internal void Process(SegmentedFrame pair)
    {
        CompositedFrame? composed = null;
        try
        {
            // A stale pair is dropped here, and the finally block still returns it.
            if (!context!.IsCurrent) return;
            // A pair without a mask, as the segment stage sends after a failed inference, commits
            // the placeholder.
            if (pair.Mask is null)
            {
                context.TryCommit(placeholder!, false);
                return;
            }
            composed = context.Pools.Composited.Rent();
            if (composed is null)
            {
                context.Metrics.RecordDrop(
                    PipelineStage.Compose,
                    PipelineDropCause.CompositedPoolExhausted);
                return;
            }
            var replaced = false;
            var start = context.TimeProvider.GetTimestamp();
            try
            {
                // The background lease is released when this try block ends, whether Compose
                // succeeds or throws.
                using var background = backgrounds!.AcquireCurrent();
                context.Metrics.RecordBackgroundHealth(background.Health);
                compositor!.Compose(
                    pair.Captured,
                    pair.Mask!,
                    background.Frame,
                    context.Options.Composition,
                    composed);
                context.Metrics.SetComposition(compositor.Execution);
                composed.IsPlaceholder = false;
                composed.CaptureTimestamp = pair.Captured.CaptureTimestamp;
                context.Metrics.RecordComposed();
                replaced = true;
            }
            catch (Exception exception)
            {
                context.Metrics.RecordCompositionFailure();
                // Low-level platform exceptions may reach the isolated
                // processing path before the platform adapter wraps them.
                // Never let a missing Error tag erase the distinct blur reason.
                if (++consecutiveFailures >= context.Options.ConsecutiveFailureThreshold)
                {
                    // With a threshold of 3, the first two consecutive failures only fall back to
                    // the placeholder, and the third invalidates the run and faults it.
                    context.Invalidate();
                    context.Fault(new PipelineFault(
                        FaultReason.ProcessingFailed,
                        exception is BlurException blur
                            ? blur.Error
                            : ErrorCatalog.Create(
                                ErrorCode.BlurFailed,
                                exception.GetType().Name)));
                }
            }
            // Latency is recorded for failed blends too, because start is taken before the try.
            context.Metrics.RecordLatency(
                PipelineStage.Compose,
                context.TimeProvider.GetElapsedTime(start));
            if (!replaced)
            {
                context.TryCommit(placeholder!, false);
                return;
            }
            // Only a successful blend resets the streak; placeholder commits leave it counting.
            consecutiveFailures = 0;
            // If the commit is refused while the run is current but not yet authorized, the frame
            // is kept as pending instead of being returned.
            if (!context.TryCommit(composed, true) &&
                context.IsCurrent &&
                !context.IsAuthorized)
            {
                pending = composed;
                // Clearing the local moves ownership to pending, so the finally block does not
                // return the frame.
                composed = null;
                context.Validated();
            }
        }
        finally
        {
            // Anything not handed to pending goes back to its pool, and the pair is always
            // returned.
            composed?.Return();
            pair.Return();
        }
    }

    /// <summary>
    /// This generator is shared by every instance for the two fixed profiles.
    /// </summary>
    private static readonly PlaceholderGenerator placeholders = new();
}
