/*
 * Copies decoded 32-bit pixel rows from a locked native buffer into a `PixelBuffer` while setting
 * the top byte of every pixel to 0xFF. The layout is validated first, so every source row lies
 * inside the locked allocation. A negative pitch is allowed, letting rows be read upward from
 * `top`.
 */
using System.Numerics;
using System.Runtime.InteropServices;
using Zenrizo.Core.Frames;

namespace Zenrizo.Windows.Video;

internal static class VideoPixelRows
{
    internal static unsafe void Copy(nint top, int pitch, nint allocation,
        int length, PixelBuffer destination, int rowBytes)
    {
        var height = destination.Height;
        // Row length must be whole 4-byte pixels, fit the destination stride and be no longer than
        // the pitch's magnitude.
        if (rowBytes <= 0 || (rowBytes & 3) != 0 || rowBytes > destination.Stride
            || Math.Abs((long)pitch) < rowBytes || length < rowBytes || top == 0 || allocation == 0)
            throw new InvalidOperationException("Invalid decoded buffer layout.");
        var low = allocation.ToInt64(); var end = checked(low + length);
        // Example: height 2, pitch -16 and `top` at `low+16` put the last row at `low`; with
        // 16-byte rows this needs a `length` of at least 32.
        var first = top.ToInt64(); var last = checked(first + ((long)height - 1) * pitch);
        if (Math.Min(first, last) < low || checked(Math.Max(first, last) + rowBytes) > end)
            throw new InvalidOperationException("Decoded rows exceed the locked buffer bounds.");
        var output = destination.Span;
        for (var row = 0; row < height; row++)
        {
            var source = MemoryMarshal.Cast<byte, uint>(new ReadOnlySpan<byte>((void*)checked(first + ((long)row * pitch)), rowBytes));
            var target = MemoryMarshal.Cast<byte, uint>(output.Slice(row * destination.Stride, rowBytes));
            var x = 0;
            if (Vector.IsHardwareAccelerated)
            {
                var alpha = new Vector<uint>(0xFF000000u);
                // Vector-width chunks OR in the alpha mask; the scalar loop below handles the
                // remaining pixels, or all of them without hardware acceleration.
                for (; x <= source.Length - Vector<uint>.Count; x += Vector<uint>.Count)
                    (new Vector<uint>(source.Slice(x, Vector<uint>.Count)) | alpha).CopyTo(target.Slice(x, Vector<uint>.Count));
            }
            for (; x < source.Length; x++) target[x] = source[x] | 0xFF000000u;
        }
    }
}
