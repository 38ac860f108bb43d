/*
 * Wires the capture, segment and compose stages through two frame handoffs; each handoff returns a
 * displaced value to its pool and counts it as a drop. The stages are built in reverse so each one
 * can receive the next one's Wake. Start registers the capture callback before it starts the
 * compose and segment threads, and Completion resolves when both threads finish.
 */
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Pipeline.Stages;

/// <summary>
/// Owns the three-stage owner-counted handoff graph and exposes the adapter
/// callback registration. Segmentation and composition remain isolated from
/// camera provider threading.
/// </summary>
internal sealed class PipelineStages
{
    private readonly PipelineRunContext context;
    private readonly IVideoSource source;
    private readonly CaptureStage capture;
    private readonly SegmentStage segment;
    private readonly ComposeStage compose;

    internal PipelineStages(
        PipelineRunContext context,
        IVideoSource source,
        ISegmenter segmenter,
        ICompositor compositor,
        IBackgroundProvider backgrounds,
        IFramingAdjuster framing)
    {
        this.context = context;
        this.source = source;
        var captured = new FrameHandoff<CapturedFrame>(
            frame => frame.Return(),
            () => context.Metrics.RecordDrop(PipelineStage.Capture, PipelineDropCause.SegmentInputDisplaced));
        var segmented = new FrameHandoff<SegmentedFrame>(
            pair => pair.Return(),
            () => context.Metrics.RecordDrop(PipelineStage.Segment, PipelineDropCause.ComposeInputDisplaced));
        compose = new ComposeStage(
            context,
            compositor,
            backgrounds,
            segmented);
        segment = new SegmentStage(
            context,
            segmenter,
            captured,
            segmented,
            compose.Wake);
        capture = new CaptureStage(
            context,
            framing,
            captured,
            segment.Wake);
        // Capture runs on the source's callback, so only the two owned threads are awaited.
        Completion = Task.WhenAll(
            [segment.Completion, compose.Completion]);
    }

    internal Task Completion { get; }

    /// <summary>
    /// Registers the adapter callback and starts the consuming threads only
    /// after every owner, schema, and pool invariant has been established.
    /// </summary>
    internal void Start(Action<Thread>? startThread = null)
    {
        try
        {
            // This is set first, so frames can be captured and written to the handoff before the
            // consuming threads run.
            source.FrameArrived = capture.OnFrame;
            compose.Start(startThread);
            segment.Start(startThread);
        }
        catch
        {
            // Does the same as Cancel, then completes whichever stages never started, so
            // Completion cannot hang once the exception is rethrown.
            context.Invalidate();
            context.Cancel();
            segment.Wake();
            compose.Cancel();
            segment.CompleteUnstarted();
            compose.CompleteUnstarted();
            throw;
        }
    }

    internal void Authorize()
    {
        context.Authorize();
        // Wakes compose so that a frame held pending for authorization gets committed.
        compose.Authorize();
    }

    internal void Cancel()
    {
        context.Invalidate();
        context.Cancel();
        // Both loops are woken so they observe cancellation instead of waiting.
        segment.Wake();
        compose.Cancel();
    }
}
