/*
 * Runs the whole pipeline on a synthetic feed and records every frame offered to the commit
 * callback. Each record notes whether the frame was live, whether it was accepted, whether it was
 * a placeholder, and its first pixel. The Run helper wires the context, feed source, stages and
 * solid backdrop in the order the start uses, then starts the stages before the source. It tears
 * them down by cancelling and waiting on both completions before disposing shared state. One test
 * shows that live frames are refused until authorization and then committed. The other shows that
 * a segmenter that always fails commits only placeholders and then faults the run.
 */
using Xunit;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Pipeline.Sources;
using Zenrizo.Core.Pipeline.Stages;
using Zenrizo.Core.Segmentation;
using SkiaSharp;

namespace Zenrizo.Tests;

public sealed class PipelineRunTests
{
    /// <summary>
    /// A 32 by 18 frame at 30 frames per second keeps each composition cheap.
    /// </summary>
    private static readonly OutputProfile Profile = new(32, 18, 30, 1);
    /// <summary>
    /// A solid colour whose channels differ, so the pixel assertion also checks that the bytes come
    /// out in blue, green, red, alpha order.
    /// </summary>
    private static readonly SKColor Backdrop = new(0x2A, 0x4D, 0x69);

    /// <summary>Wires a run on the feed as the start does; the commit refuses live frames until authorized.</summary>
    private sealed class Run : IDisposable
    {
        private readonly PipelineStages stages;
        private readonly SyntheticFeedSource source;
        private readonly BackgroundProvider backgrounds;
        private readonly PipelineRunContext context;
        internal readonly List<(bool Live, bool Accepted, bool Placeholder, byte[] Pixel)> Commits = [];
        internal readonly TaskCompletionSource<PipelineFault> Faulted = new();

        /// <summary>
        /// The failure threshold defaults to the pipeline's own value; the failing test lowers it
        /// so the fault arrives quickly.
        /// </summary>
        internal Run(ISegmenter segmenter, int failureThreshold = PipelineOptions.DefaultConsecutiveFailureThreshold)
        {
            var metrics = new PipelineMetrics();
            var pools = new PipelinePools(Profile);
            var options = new PipelineOptions(new CaptureRequest(string.Empty, Profile), new CompositionSettings(),
                ConsecutiveFailureThreshold: failureThreshold);
            backgrounds = new BackgroundProvider(new BackgroundRequest(BackgroundMode.Solid, Colour: Backdrop));
            // The solid background must prepare without an error before any frame is composed.
            Assert.Null(backgrounds.Prepare(Profile, CancellationToken.None));
            // The authorize callback captures this local before the stages exist, and it is
            // assigned when the stages are built below, so authorizing earlier would dereference
            // null.
            PipelineStages? started = null;
            context = new PipelineRunContext(1, pools, options, metrics, TimeProvider.System,
                (frame, live) =>
                {
                    // Placeholder frames are accepted at any time, while live frames are accepted
                    // only once the context is authorized.
                    var accepted = !live || context!.IsAuthorized;
                    // The first four bytes are the top-left pixel, enough to check the backdrop
                    // colour without copying whole frames.
                    lock (Commits) Commits.Add((live, accepted, frame.IsPlaceholder, frame.Pixels.Span[..4].ToArray()));
                    // Only accepted frames count as published, and they are marked as placeholders
                    // when not live.
                    if (accepted) metrics.RecordPublished(!live);
                    return accepted;
                },
                () => started!.Authorize(),
                fault => Faulted.TrySetResult(fault));
            source = new SyntheticFeedSource(pools.Captured, metrics: metrics);
            stages = started = new PipelineStages(context, source, segmenter, new Compositor(Profile), backgrounds,
                new NoFramingAdjuster());
            // The stages start first, so they are already running when the feed begins producing
            // captured frames.
            stages.Start();
            source.StartAsync(options.CaptureRequest, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Polls the commit list under the same lock the commit callback uses, failing after ten
        /// seconds.
        /// </summary>
        internal void WaitFor(Func<List<(bool Live, bool Accepted, bool Placeholder, byte[] Pixel)>, bool> condition) =>
            Assert.True(SpinWait.SpinUntil(() => { lock (Commits) return condition(Commits); }, TimeSpan.FromSeconds(10)));

        public void Dispose()
        {
            // The stages are cancelled first, then the source is stopped, and both completions are
            // awaited before the context and backgrounds are disposed, so no stage can still be
            // using them.
            stages.Cancel();
            source.Dispose();
            source.RetirementCompletion.Wait();
            stages.Completion.Wait();
            context.Dispose();
            backgrounds.Dispose();
        }
    }

    /// <summary>
    /// Both the inference path and the mask-reuse path report a transient failure, so every frame
    /// counts towards the consecutive-failure threshold.
    /// </summary>
    private sealed class FailingSegmenter : ISegmenter
    {
        public string ExecutionProviderName => "failing";
        public void Initialize(InferenceTier tier) { }
        public void SetTier(InferenceTier tier) { }
        public SegmentResult TrySegment(CapturedFrame frame, PersonMask destination) => SegmentResult.TransientFailure;
        public SegmentResult ReusePreviousMask(CapturedFrame frame, PersonMask destination) => SegmentResult.TransientFailure;
        public void Dispose() { }
    }

    [Fact]
    public void ComposedFramesAreCommittedAfterAuthorization()
    {
        using var run = new Run(new FeedBypassSegmenter());

        // Three accepted commits show that frames keep flowing after authorization, not just the
        // one that triggered it.
        run.WaitFor(commits => commits.Count(c => c.Accepted) >= 3);

        lock (run.Commits)
        {
            // The first composed frame is refused, validates the run, and is committed once authorized.
            Assert.False(run.Commits[0].Accepted);
            Assert.All(run.Commits, c => Assert.True(c.Live));
            Assert.All(run.Commits, c => Assert.False(c.Placeholder));
            // The feed's empty mask leaves the whole frame to the backdrop.
            Assert.All(run.Commits, c => Assert.Equal([Backdrop.Blue, Backdrop.Green, Backdrop.Red, (byte)255], c.Pixel));
        }
    }

    [Fact]
    public void FailingSegmenterFaultsTheRunWhileThePlaceholderIsCommitted()
    {
        // Fifteen failures take half a second of the feed, so compose commits the placeholder
        // before the run faults and stops committing.
        using var run = new Run(new FailingSegmenter(), failureThreshold: 15);

        Assert.True(run.Faulted.Task.Wait(TimeSpan.FromSeconds(10)));

        Assert.Equal(FaultReason.ProcessingFailed, run.Faulted.Task.Result.Reason);
        lock (run.Commits)
        {
            Assert.NotEmpty(run.Commits);
            // Every commit recorded before the fault is a non-live placeholder, so no composed
            // frame got through.
            Assert.All(run.Commits, c => Assert.True(!c.Live && c.Placeholder));
        }
    }
}
