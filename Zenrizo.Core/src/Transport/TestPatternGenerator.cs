/*
 * Fills pooled frames with a synthetic card of eight vertical colour bands plus one column that
 * moves with the frame index. Rent takes a frame from the pool and checks its profile. It then
 * renders the card and marks the frame as live and unmirrored, with the given capture timestamp.
 */
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Transport;

internal static class TestPatternGenerator
{
    internal static FramePool<CompositedFrame> CreatePool(
        OutputProfile profile,
        int capacity = 3) =>
        new(capacity, () => new CompositedFrame(profile));

    internal static CompositedFrame? Rent(
        OutputProfile profile,
        long frameIndex,
        long captureTimestamp,
        FramePool<CompositedFrame> pool)
    {
        CompositedFrame? frame = pool.Rent();
        if (frame is null)
        {
            return null;
        }

        if (frame.Profile != profile)
        {
            frame.Return();
            throw new ArgumentException("Pool profile does not match.", nameof(pool));
        }

        Render(frame.Pixels.Span, profile, frameIndex);
        frame.CaptureTimestamp = captureTimestamp;
        frame.IsPlaceholder = false;
        frame.IsMirrored = false;
        return frame;
    }

    internal static void Render(Span<byte> pixels, OutputProfile profile, long frameIndex)
    {
        pixels = pixels[..checked(profile.Stride * profile.Height)];
        // Wraps indices into range, including negative ones: with width 1280, frameIndex −1 gives
        // 1279 and 1280 gives 0.
        int movingColumn = (int)((frameIndex % profile.Width + profile.Width) % profile.Width);
        for (int row = 0; row < profile.Height; row++)
        {
            for (int column = 0; column < profile.Width; column++)
            {
                int pixel = row * profile.Stride + column * 4;
                // Band runs 0 to 7, and its three bits choose which of bytes 0–2 become 255;
                // column 640 of 1280 gives band 4, which sets only byte 2. Rows advance by Stride,
                // so any padding past width*4 is left untouched.
                int band = column * 8 / profile.Width;
                bool moving = column == movingColumn;
                pixels[pixel] = moving || (band & 0b001) != 0 ? (byte)255 : (byte)0;
                pixels[pixel + 1] = moving || (band & 0b010) != 0 ? (byte)255 : (byte)0;
                pixels[pixel + 2] = moving || (band & 0b100) != 0 ? (byte)255 : (byte)0;
                pixels[pixel + 3] = 255;
            }
        }
    }
}
