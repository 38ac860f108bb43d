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
        // Horizontal pass into floats, then vertical pass back to bytes, as the two compute passes do.
        var temporary = new float[reducedWidth * reducedHeight * 3];
        for (var y = 0; y < reducedHeight; y++)
        {
            for (var x = 0; x < reducedWidth; x++)
            {
                float blue = 0, green = 0, red = 0;
                for (var k = -radius; k <= radius; k++)
                {
                    var source = (y * reducedWidth + Math.Clamp(x + k, 0, reducedWidth - 1)) * 4;
                    var weight = weights[k + radius];
                    blue += pixels[source] * weight;
                    green += pixels[source + 1] * weight;
                    red += pixels[source + 2] * weight;
                }
                var target = (y * reducedWidth + x) * 3;
                temporary[target] = blue;
                temporary[target + 1] = green;
                temporary[target + 2] = red;
            }
        }

        var blurred = new byte[reducedWidth * reducedHeight * 3];
        for (var y = 0; y < reducedHeight; y++)
        {
            for (var x = 0; x < reducedWidth; x++)
            {
                float blue = 0, green = 0, red = 0;
                for (var k = -radius; k <= radius; k++)
                {
                    var source = (Math.Clamp(y + k, 0, reducedHeight - 1) * reducedWidth + x) * 3;
                    var weight = weights[k + radius];
                    blue += temporary[source] * weight;
                    green += temporary[source + 1] * weight;
                    red += temporary[source + 2] * weight;
                }
                var target = (y * reducedWidth + x) * 3;
                blurred[target] = ToByte(blue);
                blurred[target + 1] = ToByte(green);
                blurred[target + 2] = ToByte(red);
            }
        }

        // Bilinear enlargement sampled at output pixel centres, neighbours clamped at the edges.
        for (var y = 0; y < height; y++)
        {
            var positionY = (y + 0.5f) * reducedHeight / height - 0.5f;
            var firstY = (int)MathF.Floor(positionY);
            var fractionY = positionY - firstY;
            var top = Math.Clamp(firstY, 0, reducedHeight - 1) * reducedWidth;
            var bottom = Math.Clamp(firstY + 1, 0, reducedHeight - 1) * reducedWidth;
            for (var x = 0; x < width; x++)
            {
                var positionX = (x + 0.5f) * reducedWidth / width - 0.5f;
                var firstX = (int)MathF.Floor(positionX);
                var fractionX = positionX - firstX;
                var left = Math.Clamp(firstX, 0, reducedWidth - 1);
                var right = Math.Clamp(firstX + 1, 0, reducedWidth - 1);
                var target = (y * width + x) * 4;
                for (var channel = 0; channel < 3; channel++)
                {
                    var a = blurred[(top + left) * 3 + channel];
                    var b = blurred[(top + right) * 3 + channel];
                    var c = blurred[(bottom + left) * 3 + channel];
                    var d = blurred[(bottom + right) * 3 + channel];
                    var upper = a + (b - a) * fractionX;
                    var lower = c + (d - c) * fractionX;
                    destination[target + channel] = ToByte(upper + (lower - upper) * fractionY);
                }
                destination[target + 3] = 255;
            }
        }
    }

    private static byte ToByte(float value) => (byte)Math.Clamp(MathF.Floor(value + 0.5f), 0, 255);
}
