/*
 * Runs person segmentation on its own thread. It takes each capture read from the input handoff,
 * fills a pooled mask, writes the pair to the compose handoff and wakes compose. When the feed is
 * replaced it skips inference and passes a cleared mask instead. A failed inference still forwards
 * the capture, with a null mask. A fatal failure or a run of consecutive failures invalidates and
 * faults the run and ends the loop. On every exit, Finish disposes the input and the segmenter and
 * completes Completion.
 */
using Zenrizo.Core.Composition;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Pipeline.Stages;

/// <summary>
/// Consumes only the newest available capture and performs the single mask
/// owner release path: successful inference hands ownership downstream,
/// while all failures/dropping paths return the unreferenced mask lease.
/// </summary>
internal sealed class SegmentStage
{
    private readonly PipelineRunContext context;
    private readonly ISegmenter segmenter;
    private readonly FrameHandoff<CapturedFrame> input;
    private readonly FrameHandoff<SegmentedFrame> output;
    private readonly Action wakeCompose;
    /// <summary>
    /// Set only under wakeGate, at the moment the wake event is disposed; Wake checks it so it
    /// never signals a disposed event.
    /// </summary>
    private bool exited;
    private bool started;
    private readonly AutoResetEvent wake = new(false);
    private readonly object wakeGate = new();
    private readonly TaskCompletionSource completed = new(
        TaskCreationOptions.RunContinuationsAsynchronously);

    internal SegmentStage(
        PipelineRunContext context,
        ISegmenter segmenter,
        FrameHandoff<CapturedFrame> input,
        FrameHandoff<SegmentedFrame> output,
        Action wakeCompose)
    {
        this.context = context;
        this.segmenter = segmenter;
        this.input = input;
        this.output = output;
        this.wakeCompose = wakeCompose;
    }

    internal Task Completion { get => completed.Task; }

    internal void Start(Action<Thread>? startThread = null)
    {
        var thread = new Thread(Run)
        {
            Name = "Zenrizo.Segment",
            IsBackground = true,
            Priority = ThreadPriority.AboveNormal
        };
        if (startThread is null) thread.Start();
        else startThread(thread);
        // The flag is set only after the thread is handed off, so if the starter throws it stays
        // false and CompleteUnstarted can still finish the stage.
        started = true;
    }

    /// <summary>
    /// Completes a managed-created stage that was never transferred to the
    /// composition consumer, without letting the parent Completion remain
    /// permanently pending or reporting its absence as processing failure.
    /// </summary>
    internal void CompleteUnstarted()
    {
        if (!started && !Completion.IsCompleted) Finish();
    }

    internal void Wake()
    {
        lock (wakeGate) if (!exited) wake.Set();
    }

    private void Run()
    {
        try
        {
            context.Metrics.SetThreadPlacement(
                PipelineStage.Segment,
                context.ThreadPlacement.ApplyToCurrentThread());
            // The tier is cached so that a later change in options can be detected and applied
            // with SetTier.
            var tier = context.Options.Tier;
            var initialized = false;
            // With a replaced feed, initialization is deferred until a frame arrives after the
            // feed is live again.
            if (!context.Options.FeedReplaced)
            {
                segmenter.Initialize(tier);
                initialized = true;
                context.Metrics.SetInference(
                    tier,
                    segmenter.ExecutionProviderName,
                    segmenter.Device);
            }
            // Counts consecutive failed results; any success resets it.
            var failures = 0;
            // On the Lower tier, true means the last frame ran full inference, so the next frame
            // may reuse its mask.
            var primedLower = false;
            while (!context.Cancellation.IsCancellationRequested)
            {
                // A cancel wakes this wait, so the loop condition gets checked again.
                if (!input.TryRead(out var source)) { wake.WaitOne(); continue; }
                PersonMask? mask = null;
                var transferred = false;
                try
                {
                    // Every continue and break still runs the finally block, which returns the
                    // source and any mask not handed downstream.
                    if (!context.IsCurrent) continue;
                    if (context.Options.FeedReplaced)
                    {
                        mask = context.Pools.Masks.Rent();
                        if (mask is null)
                        {
                            context.Metrics.RecordDrop(
                                PipelineStage.Segment,
                                PipelineDropCause.MaskPoolExhausted);
                            continue;
                        }
                        // The rented mask is cleared and its statistics reset before it is sent in
                        // place of an inference result.
                        mask.Final.Span.Clear();
                        mask.Statistics = default;
                        output.Write(new SegmentedFrame(source, mask));
                        transferred = true;
                        wakeCompose();
                        continue;
                    }
                    // Reached when the stage started with a replaced feed and the feed has since
                    // changed back.
                    if (!initialized)
                    {
                        tier = context.Options.Tier;
                        segmenter.Initialize(tier);
                        initialized = true;
                        primedLower = false;
                        context.Metrics.SetInference(
                            tier,
                            segmenter.ExecutionProviderName,
                            segmenter.Device);
                    }
                    if (tier != context.Options.Tier)
                    {
                        tier = context.Options.Tier;
                        segmenter.SetTier(tier);
                        primedLower = false;
                        context.Metrics.SetInference(
                            tier,
                            segmenter.ExecutionProviderName,
                            segmenter.Device);
                    }
                    mask = context.Pools.Masks.Rent();
                    if (mask is null)
                    {
                        context.Metrics.RecordDrop(
                            PipelineStage.Segment,
                            PipelineDropCause.MaskPoolExhausted);
                        continue;
                    }
                    var start = context.TimeProvider.GetTimestamp();
                    SegmentResult result;
                    try
                    {
                        // On the Lower tier, frame 1 runs TrySegment and succeeds, which primes
                        // the flag. Frame 2 reuses that mask, which clears the flag, and frame 3
                        // runs TrySegment again. So while successes continue, full inference runs
                        // on every other frame.
                        result = tier == InferenceTier.Lower && primedLower
                            ? segmenter.ReusePreviousMask(source, mask)
                            : segmenter.TrySegment(source, mask);
                    }
                    catch { result = SegmentResult.TransientFailure; }
                    // Any exception from the segmenter counts as a transient failure, and its
                    // latency is recorded either way.
                    context.Metrics.RecordLatency(
                        PipelineStage.Segment,
                        context.TimeProvider.GetElapsedTime(start));
                    context.RecordSegmentationHealth(result ==
                                                     SegmentResult.Success);
                    // A failed reuse also clears the flag, so the next frame runs full inference.
                    primedLower = result == SegmentResult.Success &&
                        tier == InferenceTier.Lower &&
                        !primedLower;
                    if (result != SegmentResult.Success)
                    {
                        mask.Return();
                        mask = null;
                        context.Metrics.RecordSegmentationFailure();
                        // A fatal result ends the run at once. A transient one ends it only when
                        // the streak reaches the threshold, for example the third in a row with a
                        // threshold of 3.
                        if (result == SegmentResult.FatalFailure ||
                            ++failures >= context.Options.ConsecutiveFailureThreshold)
                        {
                            context.Invalidate();
                            context.Fault(new PipelineFault(
                                FaultReason.ProcessingFailed,
                                ErrorCatalog.Create(
                                    ErrorCode.ProcessingFailed,
                                    null)));
                            // Breaking leaves transferred false, so the finally block returns the
                            // source.
                            break;
                        }
                    }
                    else
                    {
                        var timing = segmenter.LastTiming;
                        if (timing is not null)
                            context.Metrics.RecordSegmentTiming(
                                timing.Value,
                                context.ThreadPlacement.SampleCurrentProcessor());
                        failures = 0;
                    }
                    // After a non-fatal failure the mask is null here, and compose commits a
                    // placeholder for the pair.
                    output.Write(new SegmentedFrame(source, mask));
                    transferred = true;
                    wakeCompose();
                }
                finally
                {
                    if (!transferred) { mask?.Return(); source.Return(); }
                }
            }
        }
        catch (SegmentationException exception)
        {
            // Segmentation errors carry their own error and invalidate the run, while other
            // exceptions only fault it.
            context.Invalidate();
            context.Fault(new PipelineFault(
                FaultReason.ProcessingFailed,
                exception.Error));
        }
        catch (Exception exception)
        {
            context.Fault(new PipelineFault(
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
            // Both are disposed even if the segmenter was never initialized, and a failure here
            // faults the run instead of escaping.
            input.Dispose();
            segmenter.Dispose();
        }
        catch (Exception exception)
        {
            context.Fault(new PipelineFault(
                FaultReason.ProcessingFailed,
                ErrorCatalog.Create(
                    ErrorCode.ProcessingFailed,
                    exception.GetType().Name)));
        }
        finally
        {
            // Exit and disposal happen under the gate, so a concurrent Wake cannot signal a
            // disposed event.
            lock (wakeGate) { exited = true; wake.Dispose(); }
            completed.TrySetResult();
        }
    }
}
