using System.Numerics;

namespace Zenrizo.Core.Composition;

/// <summary>
/// The background blur shared by the CPU compositor and the Direct3D 12 path: a separable
/// Gaussian over the quarter-resolution image from <see cref="BlurInputPreparation"/>, enlarged
/// bilinearly to the output.
/// </summary>
internal static class BlurRenderer
{
    /// <summary>
    /// Standard deviation in quarter-resolution pixels: 0.5 at strength 0, rising linearly to 10 at
    /// 100. The kernel spans ceil(3σ) on each side, so the strongest blur uses 61 taps and fits the
    /// GPU's 64-tap weight rows; σ never reaches zero, which would make the weights NaN.
    /// </summary>
    internal static double Sigma(int strength)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(strength);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(strength, 100);
        return 0.5 + strength * 0.095;
    }

    /// <summary>
    /// Blurs <paramref name="reduced"/> at <paramref name="strength"/> and writes it enlarged to
    /// <paramref name="width"/> by <paramref name="height"/> opaque BGRA, with the GPU shader's
    /// rounding and edge clamping.
    /// </summary>
    internal static void Render(PixelBufferView reduced, int strength, Span<byte> destination, int width, int height)
    {
        var sigma = Sigma(strength);
        var radius = (int)Math.Ceiling(3d * sigma);
        var weights = new float[2 * radius + 1];
        var total = 0d;
        for (var offset = -radius; offset <= radius; offset++)
            total += Math.Exp(-(double)offset * offset / (2d * sigma * sigma));
        for (var offset = -radius; offset <= radius; offset++)
            weights[offset + radius] = (float)(Math.Exp(-(double)offset * offset / (2d * sigma * sigma)) / total);

        var reducedWidth = reduced.Pixmap.Width;
        var reducedHeight = reduced.Pixmap.Height;
        if (destination.Length < checked(width * height * 4))
            throw new ArgumentException("The destination is smaller than the output.", nameof(destination));
        var pixels = reduced.Pixels.Span;
        var rowLength = reducedWidth * 3;
        // Scratch is kept per thread and only grows.
        var padded = Scratch(ref t_padded, (reducedWidth + 2 * radius) * 3);
        var temporary = Scratch(ref t_temporary, rowLength * reducedHeight);
        var accumulator = Scratch(ref t_accumulator, rowLength);
        var blurred = Scratch(ref t_blurred, rowLength * reducedHeight);

        // Horizontal pass into floats: each row is padded with copies of its edge pixels, which is
        // the shader's clamped addressing, so the inner loop needs no bounds checks of its own.
        for (var y = 0; y < reducedHeight; y++)
        {
            for (var x = -radius; x < reducedWidth + radius; x++)
            {
                var source = (y * reducedWidth + Math.Clamp(x, 0, reducedWidth - 1)) * 4;
                var target = (x + radius) * 3;
                padded[target] = pixels[source];
                padded[target + 1] = pixels[source + 1];
                padded[target + 2] = pixels[source + 2];
            }
            var row = temporary.AsSpan(y * rowLength, rowLength);
            row.Clear();
            for (var k = 0; k < weights.Length; k++)
                MultiplyAdd(padded.AsSpan(k * 3, rowLength), weights[k], row);
        }

        // Vertical pass back to bytes, accumulating whole rows with clamped row indices.
        for (var y = 0; y < reducedHeight; y++)
        {
            var sum = accumulator.AsSpan(0, rowLength);
            sum.Clear();
            for (var k = -radius; k <= radius; k++)
                MultiplyAdd(temporary.AsSpan(Math.Clamp(y + k, 0, reducedHeight - 1) * rowLength, rowLength),
                    weights[k + radius], sum);
            var target = blurred.AsSpan(y * rowLength, rowLength);
            for (var i = 0; i < rowLength; i++)
                target[i] = ToByte(sum[i]);
        }

        // Bilinear enlargement sampled at output pixel centres, neighbours clamped at the edges;
        // the column terms are the same for every row, so they are worked out once.
        var lefts = new int[width];
        var rights = new int[width];
        var fractions = new float[width];
        for (var x = 0; x < width; x++)
        {
            var positionX = (x + 0.5f) * reducedWidth / width - 0.5f;
            var firstX = (int)MathF.Floor(positionX);
            fractions[x] = positionX - firstX;
            lefts[x] = Math.Clamp(firstX, 0, reducedWidth - 1) * 3;
            rights[x] = Math.Clamp(firstX + 1, 0, reducedWidth - 1) * 3;
        }
        for (var y = 0; y < height; y++)
        {
            var positionY = (y + 0.5f) * reducedHeight / height - 0.5f;
            var firstY = (int)MathF.Floor(positionY);
            var fractionY = positionY - firstY;
            var top = blurred.AsSpan(Math.Clamp(firstY, 0, reducedHeight - 1) * rowLength, rowLength);
            var bottom = blurred.AsSpan(Math.Clamp(firstY + 1, 0, reducedHeight - 1) * rowLength, rowLength);
            var output = destination.Slice(y * width * 4, width * 4);
            for (var x = 0; x < width; x++)
            {
                var left = lefts[x];
                var right = rights[x];
                var fractionX = fractions[x];
                for (var channel = 0; channel < 3; channel++)
                {
                    float a = top[left + channel], b = top[right + channel];
                    float c = bottom[left + channel], d = bottom[right + channel];
                    var upper = a + (b - a) * fractionX;
                    var lower = c + (d - c) * fractionX;
                    // The value stays within 0 to 255, so truncating after adding a half rounds it.
                    output[x * 4 + channel] = (byte)(upper + (lower - upper) * fractionY + 0.5f);
                }
                output[x * 4 + 3] = 255;
            }
        }
    }

    [ThreadStatic] private static float[]? t_padded, t_temporary, t_accumulator;
    [ThreadStatic] private static byte[]? t_blurred;

    /// <summary>Adds <paramref name="source"/> times <paramref name="weight"/> into <paramref name="sum"/>.</summary>
    private static void MultiplyAdd(ReadOnlySpan<float> source, float weight, Span<float> sum)
    {
        var i = 0;
        var lanes = Vector<float>.Count;
        for (; i <= sum.Length - lanes; i += lanes)
            (new Vector<float>(sum.Slice(i)) + new Vector<float>(source.Slice(i)) * weight).CopyTo(sum.Slice(i));
        for (; i < sum.Length; i++)
            sum[i] += source[i] * weight;
    }

    private static T[] Scratch<T>(ref T[]? buffer, int length)
    {
        if (buffer is null || buffer.Length < length)
            buffer = new T[length];
        return buffer;
    }

    private static byte ToByte(float value) => (byte)Math.Clamp(MathF.Floor(value + 0.5f), 0, 255);
}
