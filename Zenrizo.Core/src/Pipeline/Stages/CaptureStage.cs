using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Pipeline.Stages;

/// <summary>
/// Adapter callback. Establishes target placement, timestamps the frame,
/// and hands the retained buffer to the newest-value segment handoff.
/// </summary>
internal sealed class CaptureStage
{
    private readonly PipelineRunContext context;
    private readonly IFramingAdjuster framing;
    private readonly FrameHandoff<CapturedFrame> output;
    private readonly Action wake;
    private readonly object gate;
    private long sequence;
    private long lastObserved;
    private Int128 credit;
    private bool initialized;
    private int placedThread;

    public CaptureStage(
        PipelineRunContext context,
        IFramingAdjuster framing,
        FrameHandoff<CapturedFrame> output,
        Action wake)
    {
        this.context = context;
        this.framing = framing;
        this.output = output;
        this.wake = wake;
        gate = new();
    }

    internal int PlacementApplications { get; private set; }

    internal ThreadPlacementStatus LastPlacement { get; private set; }

    internal void OnFrame(CapturedFrame frame)
    {
        // The camera adapter may serialize callbacks, but this reentrancy
        // guard preserves sequence and metric ownership independently.
        lock (gate)
        {
            // Frames from a run that is no longer current go back to their pool and skip
            // placement, metrics and sequence numbering.
            if (!context.IsCurrent)
            {
                frame.Return();
                return;
            }

            // Bind only the actual capture callback thread. Placement must
            // not become a pipeline-startup or wait-loop fact. Native
            // adapters may move the callback between managed threads, so the
            // placement assertion tracks the current callback identity.
            var threadId = Environment.CurrentManagedThreadId;
            // Placement is applied again only when the callback arrives on a different managed
            // thread than last time.
            if (threadId != placedThread)
            {
                placedThread = threadId;
                LastPlacement = context.ThreadPlacement.ApplyToCurrentThread();
                PlacementApplications++;
            }

            context.Metrics.RecordCaptureArrival();
            var timestamp = context.TimeProvider.GetTimestamp();
            // A zero timestamp means the adapter gave none; the host tick count is converted to
            // 100 ns units, so 2 s at a frequency of 1,000,000 gives 20,000,000.
            if (frame.CaptureTimestamp == 0)
                frame.CaptureTimestamp =
                    (long)(timestamp / (double)context.TimeProvider.TimestampFrequency * TimeSpan.TicksPerSecond);
            frame.SequenceNumber = ++sequence;

            // The preferred profile owns the capture-credit cadence, so no
            // adapter can overwrite presentation policy. Platform and
            // Pipeline keep only diagnostics about negotiated delivery.
            var preferred = context.Options.CaptureRequest.PreferredProfile;
            // This is the cost of one frame in tick-times-numerator units: frequency times the
            // frame-rate denominator. The budget caps at two frames so at most one extra frame can
            // pass in a burst.
            var frameTicks = (Int128)context.TimeProvider.TimestampFrequency *
                             preferred.FpsDenominator;
            var maximumTicks = frameTicks * 2;
            if (!initialized)
            {
                // The first frame starts with a full two-frame budget, so it is never dropped.
                credit = maximumTicks;
                initialized = true;
            }
            else
            {
                var elapsedTicks = (Int128)timestamp - lastObserved;
                // Credit grows by elapsed ticks times the frame-rate numerator. At 30/1 and a
                // frequency of 1,000,000, each 33,334 ticks adds about one frame. A clock that
                // stands still or steps back adds nothing.
                if (elapsedTicks > 0)
                    credit = Int128.Min(
                        maximumTicks,
                        credit + elapsedTicks * preferred.FpsNumerator);
            }
            lastObserved = timestamp;

            // Frames arriving faster than the preferred rate find too little credit and are
            // dropped.
            if (credit < frameTicks)
            {
                frame.Return();
                context.Metrics.RecordDrop(
                    PipelineStage.Capture,
                    PipelineDropCause.CaptureDecimated);
                return;
            }
            credit -= frameTicks;

            // When the feed is replaced, framing is skipped and the frame goes straight to
            // segmentation.
            if (context.Options.FeedReplaced)
            {
                output.Write(frame);
                wake();
                return;
            }
            try
            {
                framing.Apply(frame, context.Options.Composition);
            }
            catch
            {
                // If framing fails, that frame alone is dropped; a framing error never stops the
                // run.
                frame.Return();
                context.Metrics.RecordDrop(
                    PipelineStage.Capture,
                    PipelineDropCause.CaptureFramingFailed);
                return;
            }
            output.Write(frame);
            wake();
        }
    }
}
