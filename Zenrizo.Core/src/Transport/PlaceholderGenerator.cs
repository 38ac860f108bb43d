/*
 * Draws a fixed "CAMERA OFF" card into 4-byte-per-pixel buffers and hands it out either as shared
 * cached frames or as frames rented from a FramePool. Render paints the background, layers clipped
 * rectangles through Fill and draws the label from Glyph row bitmasks. Create and Rent both go
 * through Render and mark the frame as a placeholder with timestamp zero. Frames for the two fixed
 * profiles are built once and shared by every instance. Any other profile gets one frame per
 * instance, rebuilt whenever the requested profile changes.
 */
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Transport;

internal sealed class PlaceholderGenerator
{
    /// <summary>
    /// Lazy delays rendering until the first request, and because the field is static every
    /// instance and caller receives the same frame object for this profile.
    /// </summary>
    private static readonly Lazy<CompositedFrame> placeholder720 =
        new(() => Create(OutputProfile.Profile720p30));

    private static readonly Lazy<CompositedFrame> placeholder1080 =
        new(() => Create(OutputProfile.Profile1080p30));

    /// <summary>
    /// Holds the frame for the latest profile that is neither static profile; it starts null, so
    /// the first such request always builds one.
    /// </summary>
    private CompositedFrame? dynamicPlaceholder;

    /// <summary>
    /// The factory creates frames for this profile but does not render them; Rent draws into each
    /// frame as it leaves the pool.
    /// </summary>
    internal static FramePool<CompositedFrame> CreatePool(
        OutputProfile profile,
        int capacity = 3) =>
        new(capacity, () => new CompositedFrame(profile));

    /// <summary>
    /// Builds and renders a new frame on each call and stores nothing, unlike GetCached.
    /// </summary>
    internal static CompositedFrame CreateCached(OutputProfile profile)
    {
        return Create(profile);
    }

    internal CompositedFrame GetCached(OutputProfile profile)
    {
        if (profile == OutputProfile.Profile720p30)
        {
            return placeholder720.Value;
        }

        if (profile == OutputProfile.Profile1080p30)
        {
            return placeholder1080.Value;
        }

        // A null field gives a null Profile, which differs from any profile, so the first call
        // builds a frame; alternating between two uncached profiles rebuilds on every switch.
        if (dynamicPlaceholder?.Profile != profile)
        {
            dynamicPlaceholder = Create(profile);
        }

        return dynamicPlaceholder;
    }

    internal static CompositedFrame? Rent(
        OutputProfile profile,
        FramePool<CompositedFrame> pool)
    {
        // A null from the pool goes straight back to the caller; no frame is allocated instead.
        CompositedFrame? frame = pool.Rent();
        if (frame is null)
        {
            return null;
        }

        if (frame.Profile != profile)
        {
            // The frame is handed back with Return before the throw, so the rental does not
            // outlive the failed call.
            frame.Return();
            throw new ArgumentException("Pool profile does not match.", nameof(pool));
        }

        // Every flag is set after drawing, so the result does not depend on values the frame held
        // before it was rented.
        Render(frame.Pixels.Span, profile.Width, profile.Height);
        frame.IsPlaceholder = true;
        frame.IsMirrored = false;
        frame.CaptureTimestamp = 0;
        return frame;
    }

    private static CompositedFrame Create(OutputProfile profile)
    {
        CompositedFrame frame = new(profile)
        {
            IsPlaceholder = true,
            CaptureTimestamp = 0
        };
        Render(frame.Pixels.Span, profile.Width, profile.Height);
        return frame;
    }

    /// <summary>
    /// Rows are packed at width*4 bytes with no separate stride, and the span is cut to exactly
    /// width*height*4 bytes. A shorter buffer throws, and a product past int range throws
    /// OverflowException. Later Fill calls overwrite earlier ones, so the order of the calls sets
    /// what shows on top.
    /// </summary>
    internal static void Render(Span<byte> pixels, int width, int height)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(width);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(height);
        pixels = pixels[..checked(width * height * 4)];
        Fill(pixels, width, height, 0, 0, width, height, false);
        // This integer scale sizes every shape and glyph cell; height 720 gives 8. Any height
        // under 90 gives 0, so every later rectangle has zero size and only the background
        // remains.
        int unit = height / 90;
        int centerX = width / 2;
        // The product is taken as a long before dividing so a large height cannot overflow; height
        // 720 gives row 302.
        int centerY = (int)((long)height * 42 / 100);
        Fill(
            pixels,
            width,
            height,
            centerX - 12 * unit,
            centerY - 8 * unit,
            24 * unit,
            16 * unit,
            true);
        Fill(
            pixels,
            width,
            height,
            centerX - 4 * unit,
            centerY - 4 * unit,
            8 * unit,
            8 * unit,
            false);
        Fill(
            pixels,
            width,
            height,
            centerX - 2 * unit,
            centerY - 2 * unit,
            4 * unit,
            4 * unit,
            true);
        // Thirty-two overlapping 2×2-unit squares, each one unit right of and one unit above the
        // last, run from (centerX−16u, centerY+14u) to (centerX+15u, centerY−17u). Fill clips any
        // part that falls outside the image.
        for (int step = 0; step < 32; step++)
        {
            Fill(
                pixels,
                width,
                height,
                centerX - 16 * unit + step * unit,
                centerY + 14 * unit - step * unit,
                2 * unit,
                2 * unit,
                true);
        }

        ReadOnlySpan<char> text = "CAMERA OFF";
        int glyphWidth = 5;
        int glyphSpacing = 1;
        // Ten characters at six units each, less the trailing gap, give 59 units; with unit 8 the
        // label is 472 pixels wide and starts 236 pixels left of centerX.
        int textWidth = text.Length * (glyphWidth + glyphSpacing) - glyphSpacing;
        int left = centerX - textWidth * unit / 2;
        int top = (int)((long)height * 62 / 100);
        for (int glyph = 0; glyph < text.Length; glyph++)
        {
            // A character with no table entry, such as the space, yields an empty span, so it
            // draws nothing but still advances the cursor by one cell.
            ReadOnlySpan<byte> rows = Glyph(text[glyph]);
            for (int row = 0; row < rows.Length; row++)
            {
                for (int column = 0; column < glyphWidth; column++)
                {
                    // Bit glyphWidth−1 is the leftmost column, so only the low five bits of each
                    // row byte are read.
                    if ((rows[row] & (1 << (glyphWidth - 1 - column))) == 0)
                    {
                        continue;
                    }

                    Fill(
                        pixels,
                        width,
                        height,
                        left + (glyph * (glyphWidth + glyphSpacing) + column) * unit,
                        top + row * unit,
                        unit,
                        unit,
                        true);
                }
            }
        }
    }

    private static ReadOnlySpan<byte> Glyph(char value) => value switch
    {
        'C' => [0x0E, 0x11, 0x10, 0x10, 0x10, 0x11, 0x0E],
        'A' => [0x0E, 0x11, 0x11, 0x1F, 0x11, 0x11, 0x11],
        'M' => [0x11, 0x1B, 0x15, 0x15, 0x11, 0x11, 0x11],
        'E' => [0x1F, 0x10, 0x10, 0x1E, 0x10, 0x10, 0x1F],
        'R' => [0x1E, 0x11, 0x11, 0x1E, 0x14, 0x12, 0x11],
        'O' => [0x0E, 0x11, 0x11, 0x11, 0x11, 0x11, 0x0E],
        'F' => [0x1F, 0x10, 0x10, 0x1E, 0x10, 0x10, 0x10],
        _ => []
    };

    /// <summary>
    /// The rectangle is clipped to the image before looping, so negative x or y and shapes that run
    /// past an edge are trimmed rather than throwing, and a rectangle wholly outside draws nothing.
    /// Only two colours exist, chosen by foreground, and byte 3 of each pixel is always 255.
    /// </summary>
    private static void Fill(
        Span<byte> pixels,
        int width,
        int height,
        int x,
        int y,
        int w,
        int h,
        bool foreground)
    {
        int endY = Math.Min(y + h, height);
        int endX = Math.Min(x + w, width);
        for (int row = Math.Max(y, 0); row < endY; row++)
        {
            for (int column = Math.Max(x, 0); column < endX; column++)
            {
                int pixel = (row * width + column) * 4;
                pixels[pixel] = foreground ? (byte)148 : (byte)36;
                pixels[pixel + 1] = pixels[pixel + 2] = foreground ? (byte)140 : (byte)32;
                pixels[pixel + 3] = 255;
            }
        }
    }
}
