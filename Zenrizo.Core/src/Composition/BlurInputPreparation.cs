using Zenrizo.Core.Frames;
using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Composition;

/// <summary>
/// Reduces a profile-sized capture to the quarter-resolution blur source, one pixel per 4 × 4
/// block (edges rounded up). The view is owned here and reused on every call; callers never
/// dispose it.
/// </summary>
internal sealed class BlurInputPreparation : IDisposable
{
    private readonly OutputProfile profile;
    private readonly PixelBufferView reduced;
    private bool disposed;

    internal BlurInputPreparation(OutputProfile profile)
    {
        ArgumentNullException.ThrowIfNull(profile);
        this.profile = profile;
        // For example, 1920 × 1080 gives 480 × 270.
        reduced = new PixelBufferView((profile.Width + 3) / 4, (profile.Height + 3) / 4);
    }

    /// <summary>
    /// Averages each block weighted by background coverage, so the person does not bleed into the
    /// blurred backdrop; a block the person covers entirely takes its plain average. Quality reads
    /// every pixel of a block, Lower every other pixel in each direction.
    /// </summary>
    internal PixelBufferView Prepare(CapturedFrame captured, PersonMask mask, InferenceTier tier)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        ArgumentNullException.ThrowIfNull(captured);
        ArgumentNullException.ThrowIfNull(mask);
        var width = profile.Width;
        var height = profile.Height;
        if (captured.Width != width || captured.Height != height || mask.Width != width || mask.Height != height)
            throw new ArgumentException("Blur input differs from the output profile.");

        var step = tier == InferenceTier.Lower ? 2 : 1;
        var pixels = captured.Pixels.Span;
        var coverage = mask.Final.Span;
        var output = reduced.Pixels.Span;
        var reducedWidth = reduced.Pixmap.Width;
        for (var blockY = 0; blockY < reduced.Pixmap.Height; blockY++)
        {
            for (var blockX = 0; blockX < reducedWidth; blockX++)
            {
                int weightSum = 0, count = 0;
                int weightedBlue = 0, weightedGreen = 0, weightedRed = 0;
                int blue = 0, green = 0, red = 0;
                for (var y = blockY * 4; y < Math.Min(blockY * 4 + 4, height); y += step)
                {
                    for (var x = blockX * 4; x < Math.Min(blockX * 4 + 4, width); x += step)
                    {
                        var source = (y * width + x) * 4;
                        var weight = 255 - coverage[y * width + x];
                        weightSum += weight;
                        count++;
                        weightedBlue += pixels[source] * weight;
                        weightedGreen += pixels[source + 1] * weight;
                        weightedRed += pixels[source + 2] * weight;
                        blue += pixels[source];
                        green += pixels[source + 1];
                        red += pixels[source + 2];
                    }
                }
                var target = (blockY * reducedWidth + blockX) * 4;
                if (weightSum > 0)
                {
                    output[target] = (byte)((weightedBlue + weightSum / 2) / weightSum);
                    output[target + 1] = (byte)((weightedGreen + weightSum / 2) / weightSum);
                    output[target + 2] = (byte)((weightedRed + weightSum / 2) / weightSum);
                }
                else
                {
                    output[target] = (byte)((blue + count / 2) / count);
                    output[target + 1] = (byte)((green + count / 2) / count);
                    output[target + 2] = (byte)((red + count / 2) / count);
                }
                output[target + 3] = 255;
            }
        }
        return reduced;
    }

    public void Dispose()
    {
        if (disposed)
            return;
        disposed = true;
        reduced.Dispose();
    }
}
