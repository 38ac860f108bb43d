/*
 * Tests the compositor and its scaling helpers: masking a capture over a backdrop, blur spread,
 * bars in fit mode, output mirroring, the blur-strength range, and buffer ownership in
 * PixelBufferView. Frame builds captures whose colour depends only on the column. Pixel reads
 * composited BGRA output back as colours.
 */
using Xunit;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;
using SkiaSharp;

namespace Zenrizo.Tests;

public sealed class CompositionTests
{
    private static readonly OutputProfile Profile = new(8, 4);

    /// <summary>
    /// Each pixel is written at (y * width + x) * 4, so all rows are identical. The timestamp 1234
    /// lets tests check that it reaches the output.
    /// </summary>
    private static CapturedFrame Frame(int width, int height, Func<int, SKColor> colourAtColumn)
    {
        var frame = new CapturedFrame(width, height) { CaptureTimestamp = 1234 };
        for (var x = 0; x < width; x++)
            for (var y = 0; y < height; y++)
                NeutralColours.WriteBgra(frame.Pixels.Span.Slice((y * width + x) * 4, 4), colourAtColumn(x));
        return frame;
    }

    /// <summary>
    /// Rows are addressed through Profile.Stride rather than width * 4. Every pixel read must be
    /// opaque.
    /// </summary>
    private static SKColor Pixel(CompositedFrame frame, int x, int y)
    {
        var p = frame.Pixels.Span.Slice(y * frame.Profile.Stride + x * 4, 4);
        Assert.Equal(255, p[3]);
        return new SKColor(p[2], p[1], p[0]);
    }

    [Fact]
    public void CaptureUnderTheMaskAndBackdropElsewhere()
    {
        // The capture is half the profile's size, so the compositor scales frame and mask itself.
        SKColor person = new(10, 20, 30), backdrop = new(200, 100, 50);
        var frame = Frame(4, 2, _ => person);
        var mask = new PersonMask(4, 2);
        // The mask covers the left two of four columns in both rows. Scaled 2x to 8x4, the person
        // takes columns 0 to 3, and only columns away from the 3/4 boundary are checked.
        for (var y = 0; y < 2; y++) mask.Final.Span.Slice(y * 4, 2).Fill(255);
        var background = new BackgroundFrame(Profile);
        NeutralColours.WriteBgra(background.Pixels!.Span, backdrop);
        // IsPlaceholder starts true so the test can show that Compose clears it.
        var output = new CompositedFrame(Profile) { IsPlaceholder = true };

        using var compositor = new Compositor(Profile, captureWidth: 4, captureHeight: 2);
        compositor.Compose(frame, mask, background, new CompositionSettings(), output);

        for (var y = 0; y < 4; y++)
        {
            foreach (var x in new[] { 0, 1, 2 }) Assert.Equal(person, Pixel(output, x, y));
            foreach (var x in new[] { 5, 6, 7 }) Assert.Equal(backdrop, Pixel(output, x, y));
        }
        Assert.False(output.IsPlaceholder);
        Assert.Equal(1234, output.CaptureTimestamp);
        Assert.Equal(CompositionEngine.Cpu, compositor.Execution.Engine);
    }

    [Fact]
    public void BlurMixesTheBackdropAcrossAnEdgeAndLeavesThePerson()
    {
        // A hard edge at column 16; the person covers the four leftmost columns.
        SKColor left = new(200, 40, 40), right = new(40, 40, 200);
        OutputProfile profile = new(32, 16);
        var mask = new PersonMask(32, 16);
        // The mask covers columns 0 to 3 in every row.
        for (var y = 0; y < 16; y++) mask.Final.Span.Slice(y * 32, 4).Fill(255);
        var output = new CompositedFrame(profile);
        using var compositor = new Compositor(profile);

        compositor.Compose(Frame(32, 16, x => x < 16 ? left : right), mask, BackgroundFrame.Blur,
            new CompositionSettings { BlurStrength = 100 }, output);

        for (var y = 0; y < 16; y++)
        {
            // Person pixels keep the exact left colour, so blur must not reach the masked area.
            for (var x = 0; x < 4; x++) Assert.Equal(left, Pixel(output, x, y));
            // Enlarging the quarter-resolution image alone mixes only columns 14 to 17.
            for (var x = 12; x < 20; x++)
            {
                // Both channels must lie strictly between the pure values 40 and 200 across
                // columns 12 to 19. Blur therefore has to spread wider than the columns 14 to 17
                // that enlarging alone would mix.
                Assert.InRange(Pixel(output, x, y).Red, 41, 199);
                Assert.InRange(Pixel(output, x, y).Blue, 41, 199);
            }
        }
    }

    [Fact]
    public void FitMaskLeavesTheBarsClear()
    {
        // A 2:1 mask fits a square output in rows 1 and 2; rows 0 and 3 are bars.
        var mask = new byte[4 * 4];
        // Fitting 4x2 into 4x4 keeps the width scale at 1. The two mask rows are centred, leaving
        // (4 - 2) / 2 = 1 empty bar row above and below.
        ScalingRules.ScaleMask(Enumerable.Repeat((byte)255, 4 * 2).ToArray(), 4, 2, mask, 4, 4, ScalingMode.Fit);

        Assert.Equal([0, 0, 0, 0, 255, 255, 255, 255, 255, 255, 255, 255, 0, 0, 0, 0], mask);
    }

    [Fact]
    public void OutputMirrorMirrors()
    {
        // Column x has red x * 10, and the full mask makes the whole output the capture.
        var frame = Frame(8, 4, x => new SKColor((byte)(x * 10), 0, 0));
        var mask = new PersonMask(8, 4);
        mask.Final.Span.Fill(255);
        var output = new CompositedFrame(Profile);
        using var compositor = new Compositor(Profile);

        compositor.Compose(frame, mask, BackgroundFrame.Blur, new CompositionSettings { OutputMirror = true }, output);

        Assert.True(output.IsMirrored);
        for (var x = 0; x < 8; x++)
            Assert.Equal(new SKColor((byte)((7 - x) * 10), 0, 0), Pixel(output, x, 2));
    }

    [Fact]
    public void StrengthAbove100IsRefused()
    {
        using var compositor = new Compositor(Profile);
        // A BlurStrength of 101 is one past 100 and must throw ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => compositor.Compose(Frame(8, 4, _ => SKColors.Black),
            new PersonMask(8, 4), BackgroundFrame.Blur, new CompositionSettings { BlurStrength = 101 },
            new CompositedFrame(Profile)));
    }

    [Fact]
    public void ViewReleasesOnlyTheBufferItAllocated()
    {
        // A view over an existing 8x2 buffer leaves that buffer's handle open when disposed. A
        // view created from sizes closes the buffer it made.
        var leased = new PixelBuffer(8, 2);
        new PixelBufferView(leased, 2, 2).Dispose();
        var owned = new PixelBufferView(2, 2);
        owned.Dispose();

        Assert.False(leased.Handle.IsClosed);
        Assert.True(owned.Pixels.Handle.IsClosed);
    }
}
