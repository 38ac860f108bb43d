/*
 * Holds two fixed opaque colours and fills a BGRA byte buffer with one colour, writing blue,
 * green, red, then 255 for each pixel.
 */
using SkiaSharp;

namespace Zenrizo.Core.Composition;

internal static class NeutralColours
{
    internal static SKColor NeutralDark { get; } = new(32, 32, 36);
    internal static SKColor NeutralGrey { get; } = new(128, 128, 128);

    internal static void WriteBgra(Span<byte> pixels, SKColor colour)
    {
        // A partial trailing pixel is rejected before any write.
        if (pixels.Length % 4 != 0)
        {
            throw new ArgumentException("BGRA pixels require four-byte alignment.", nameof(pixels));
        }

        for (var offset = 0; offset < pixels.Length; offset += 4)
        {
            pixels[offset] = colour.Blue;
            pixels[offset + 1] = colour.Green;
            pixels[offset + 2] = colour.Red;
            pixels[offset + 3] = 255;
        }
    }
}
