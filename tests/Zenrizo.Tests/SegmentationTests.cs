/*
 * Exercises segmentation in two ways. OnnxSegmenter is run on the CPU against synthetic
 * half-bright frames and mismatched model shapes. SegmentStage is driven by hand to show how the
 * lower inference tier schedules work. The Segmenter helper builds an OnnxSegmenter for 64 by 48
 * frames, optionally with a replacement model descriptor. The stage test hands frames through
 * FrameHandoff objects one at a time and returns each result to its pool. Its RecordingSegmenter
 * logs whether each frame was inferred or reused a previous mask.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Pipeline.Stages;
using Zenrizo.Core.Segmentation;
using Zenrizo.Windows.Segmentation;

namespace Zenrizo.Tests;

public sealed class SegmentationTests
{
    /// <summary>
    /// These dimensions are used both for the segmenter's frame size and for the synthetic frames
    /// and masks.
    /// </summary>
    private const int Width = 64, Height = 48;

    /// <summary>The bundled model (the stand-in in stubs/Segmentation) that the program's build copies.</summary>
    private static OnnxSegmenter Segmenter(ModelDescriptor? descriptor = null) => new(Width, Height,
        new ExecutionProviderSelector(new ExecutionProviderOptions(), NullLogger<ExecutionProviderSelector>.Instance),
        NullLogger<OnnxSegmenter>.Instance, descriptor, ModelCatalog.Resolve(ModelCatalog.Bundled));

    [Fact]
    public void BrightHalfIsPersonAndDarkHalfBackgroundOnTheCpu()
    {
        using var segmenter = Segmenter();
        segmenter.Initialize(InferenceTier.Quality);
        var frame = new CapturedFrame(Width, Height);
        for (var i = 0; i < Width * Height; i++)
        {
            // The column is i % Width, so columns 0 to 31 get bytes of 230 and columns 32 to 63
            // get bytes of 20 in their three colour channels.
            frame.Pixels.Span.Slice(i * 4, 3).Fill(i % Width < Width / 2 ? (byte)230 : (byte)20);
            frame.Pixels.Span[i * 4 + 3] = 255;
        }
        var mask = new PersonMask(Width, Height);

        Assert.Equal(SegmentResult.Success, segmenter.TrySegment(frame, mask));

        // The middle row starts at 24 * 64 = 1536 in the mask.
        var row = mask.Final.Span.Slice(Height / 2 * Width, Width);
        // Columns 2 and 61 sit well inside each half, away from edge blur at the boundary.
        Assert.True(row[2] > 200 && row[Width - 3] < 50, $"left {row[2]}, right {row[Width - 3]}");
        Assert.False(segmenter.LastTiming!.Value.ReusedMask);
        Assert.Equal("CPU", segmenter.ExecutionProviderName);
        // The segmenter runs on the CPU and reports a DirectML-unavailable warning rather than
        // failing.
        Assert.Equal(ErrorCode.DirectMlUnavailable, segmenter.ProviderWarning?.Code);
        // A frame of another size may come right once capture and mask agree again.
        Assert.Equal(SegmentResult.TransientFailure, segmenter.TrySegment(new CapturedFrame(Width / 2, Height), mask));
    }

    [Fact]
    public void ModelShapesOtherThanTheDescriptorFailInitialize()
    {
        // The replacement descriptor declares a 128 by 128 input, which does not match what the
        // model reports, so the mismatch surfaces when Initialize is called.
        using var segmenter = Segmenter(ModelCatalog.Bundled with { InputShape = [1, 3, 128, 128] });

        var error = Assert.Throws<SegmentationException>(() => segmenter.Initialize(InferenceTier.Quality));

        Assert.Equal(ErrorCode.SegmentationInitializationFailed, error.Error.Code);
    }

    [Fact]
    public void OnlyDeviceLossIsFatal()
    {
        // Fatality is judged from the message text alone. A device-removed message counts as
        // fatal, while an ordinary node runtime error does not.
        Assert.True(OnnxSegmenter.IsFatal("D3D12 failed: DXGI_ERROR_DEVICE_REMOVED (0x887A0005)"));
        Assert.False(OnnxSegmenter.IsFatal("[ErrorCode:RuntimeException] Non-zero status code returned while running Mul node."));
    }

    private sealed class RecordingSegmenter(List<string> calls) : ISegmenter
    {
        public string ExecutionProviderName => "recording";
        public void Initialize(InferenceTier tier) { }
        public void SetTier(InferenceTier tier) { }
        public SegmentResult TrySegment(CapturedFrame frame, PersonMask destination) { calls.Add("infer"); return SegmentResult.Success; }
        public SegmentResult ReusePreviousMask(CapturedFrame frame, PersonMask destination) { calls.Add("reuse"); return SegmentResult.Success; }
        public void Dispose() { }
    }

    [Fact]
    public async Task LowerTierAlternatesInferenceAndMaskReuse()
    {
        var profile = new OutputProfile(Width, Height, 30, 1);
        var pools = new PipelinePools(profile);
        // The Lower tier is what makes the stage alternate between inference and mask reuse.
        var options = new PipelineOptions(new CaptureRequest(string.Empty, profile), new CompositionSettings(), InferenceTier.Lower);
        using var context = new PipelineRunContext(1, pools, options, new PipelineMetrics(), TimeProvider.System,
            (_, _) => true, () => { }, _ => { });
        var captured = new FrameHandoff<CapturedFrame>(frame => frame.Return(), () => { });
        var segmented = new FrameHandoff<SegmentedFrame>(pair => pair.Return(), () => { });
        var calls = new List<string>();
        var stage = new SegmentStage(context, new RecordingSegmenter(calls), captured, segmented, () => { });
        stage.Start();
        for (var i = 0; i < 4; i++)
        {
            // Rent can return null when the pool is empty. Each pair is returned before the next
            // rent, so a frame is always available here.
            captured.Write(pools.Captured.Rent()!);
            stage.Wake();
            var pair = default(SegmentedFrame);
            Assert.True(SpinWait.SpinUntil(() => segmented.TryRead(out pair), TimeSpan.FromSeconds(10)));
            // Returning the pair frees its frames for the next iteration.
            pair.Return();
        }
        context.Cancel();
        // Wake after Cancel lets the stage notice the cancellation and complete.
        stage.Wake();
        await stage.Completion.WaitAsync(TimeSpan.FromSeconds(10));

        // Four frames under the Lower tier alternate, starting with inference.
        Assert.Equal(["infer", "reuse", "infer", "reuse"], calls);
    }
}
