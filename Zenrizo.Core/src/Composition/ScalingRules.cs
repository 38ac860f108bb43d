/*
 * Maps a source size onto an output size by NearestNeighbour, Fit or Fill. Calculate returns the
 * source and destination rectangles. ScaleMask resamples one-byte masks with them in software, and
 * Render draws images through Skia. With the same sizes and mode, both land on the same
 * destination rectangle.
 */
using SkiaSharp;

namespace Zenrizo.Core.Composition;

/// <summary>Scaling geometry shared by mask resampling and drawing.</summary>
internal static class ScalingRules
{
    internal static ScalingGeometry Calculate(int sourceWidth, int sourceHeight,
        int outputWidth, int outputHeight, ScalingMode mode)
    {
        // Zero or negative sizes throw before any division by them.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sourceWidth);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sourceHeight);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(outputWidth);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(outputHeight);
        // NearestNeighbour resizes plainly: the whole source onto the whole output.
        if (mode == ScalingMode.NearestNeighbour)
            return new(new(0, 0, sourceWidth, sourceHeight), new(0, 0, outputWidth, outputHeight));
        // For a 1920 by 1080 source and a 1080 by 1080 output, Fit takes min(0.5625, 1) = 0.5625
        // and Fill takes the max, 1. Any other mode throws.
        var scale = mode switch
        {
            ScalingMode.Fit => Math.Min((double)outputWidth / sourceWidth, (double)outputHeight / sourceHeight),
            ScalingMode.Fill => Math.Max((double)outputWidth / sourceWidth, (double)outputHeight / sourceHeight),
            _ => throw new ArgumentOutOfRangeException(nameof(mode)),
        };
        // The Fill branch crops the source centrally and fills the whole output; for the example
        // above it crops 1080 by 1080 at left 420.
        if (mode == ScalingMode.Fill)
        {
            var cropWidth = (float)(outputWidth / scale);
            var cropHeight = (float)(outputHeight / scale);
            var left = (sourceWidth - cropWidth) / 2;
            var top = (sourceHeight - cropHeight) / 2;
            return new(new(left, top, left + cropWidth, top + cropHeight),
                new(0, 0, outputWidth, outputHeight));
        }

        // The Fit branch keeps the full source and centres it, leaving bars in the output.
        var scaledWidth = (float)(sourceWidth * scale);
        // In that example, Fit yields 1080 by 607.5, placed at top 236.25.
        var scaledHeight = (float)(sourceHeight * scale);
        var destinationLeft = (outputWidth - scaledWidth) / 2;
        var destinationTop = (outputHeight - scaledHeight) / 2;
        return new(new(0, 0, sourceWidth, sourceHeight),
            new(destinationLeft, destinationTop,
                destinationLeft + scaledWidth, destinationTop + scaledHeight));
    }

    /// <summary>Bilinearly resamples a one-byte mask into the output geometry, leaving uncovered pixels clear.</summary>
    internal static void ScaleMask(ReadOnlySpan<byte> source, int sourceWidth, int sourceHeight,
        Span<byte> destination, int outputWidth, int outputHeight, ScalingMode mode)
    {
        var geometry = Calculate(sourceWidth, sourceHeight, outputWidth, outputHeight, mode);
        // Clearing first is what leaves the pixels outside the destination rectangle at zero,
        // because the loops skip them.
        destination.Clear();
        for (var y = 0; y < outputHeight; y++)
        {
            // Pixel centres are tested against the half-open range [Top, Bottom). In the Fit
            // example, row 235 (centre 235.5) stays clear and row 236 is sampled.
            if (y + 0.5f < geometry.Destination.Top || y + 0.5f >= geometry.Destination.Bottom)
            {
                continue;
            }

            // Maps the output centre back into source space, minus 0.5, to align with source pixel
            // centres. Row 236 gives 0.25 × 1080 / 607.5 − 0.5 ≈ −0.06, which is clamped to 0.
            var sourceY = Math.Clamp(geometry.Source.Top + (y + 0.5f - geometry.Destination.Top) *
                geometry.Source.Height / geometry.Destination.Height - 0.5f, 0, sourceHeight - 1);
            // sourceY is non-negative, so the cast floors it. At the lower edge, bottom repeats
            // the last row.
            var top = (int)sourceY;
            var bottom = Math.Min(top + 1, sourceHeight - 1);
            var fraction = sourceY - top;
            for (var x = 0; x < outputWidth; x++)
            {
                if (x + 0.5f < geometry.Destination.Left || x + 0.5f >= geometry.Destination.Right)
                {
                    continue;
                }
                var sourceX = Math.Clamp(geometry.Source.Left + (x + 0.5f - geometry.Destination.Left) *
                    geometry.Source.Width / geometry.Destination.Width - 0.5f, 0, sourceWidth - 1);
                var left = (int)sourceX;
                var right = Math.Min(left + 1, sourceWidth - 1);
                var alpha = sourceX - left;
                // Interpolates within both rows, then between them by fraction. Both spans must
                // hold width × height bytes, or the indexing throws.
                var first = source[top * sourceWidth + left] * (1 - alpha) +
                    source[top * sourceWidth + right] * alpha;
                var second = source[bottom * sourceWidth + left] * (1 - alpha) +
                    source[bottom * sourceWidth + right] * alpha;
                destination[y * outputWidth + x] = (byte)MathF.Round(first * (1 - fraction) + second * fraction);
            }
        }
    }

    internal static void Render(SKCanvas canvas, SKBitmap source,
        int outputWidth, int outputHeight, ScalingMode mode, SKPaint? paint = null)
    {
        var geometry = Calculate(source.Width, source.Height, outputWidth, outputHeight, mode);
        // This fill shows wherever Fit leaves bars.
        canvas.Clear(NeutralColours.NeutralDark);
        using var image = SKImage.FromBitmap(source);
        // Draws only the source rectangle, which Fill has already cropped, into the destination
        // with linear filtering.
        canvas.DrawImage(image, geometry.Source, geometry.Destination,
            new(SKFilterMode.Linear, SKMipmapMode.None), paint);
    }
}
