/*
 * Composites a foreground over a background through a coverage mask of one byte per pixel, writing
 * opaque four-byte pixels. Each of the first three bytes is (fg·m + bg·(255−m) + 127) / 255, and
 * the fourth is 255. One offset is shared by three stages in turn: an AVX2 stage of 32 bytes
 * (eight pixels), an SSSE3 stage of 16 bytes, then a scalar loop. All stages produce the same
 * bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace Zenrizo.Core.Composition;

internal static class MaskBlend
{
    /// <summary>
    /// Shuffle control that copies each of mask bytes 0–3 into four adjacent bytes, giving one
    /// coverage value per BGRA pixel. The SSSE3 stage uses it on its own.
    /// </summary>
    private static readonly Vector128<byte> BroadcastFirstFour = Vector128.Create(
        (byte)0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3);

    /// <summary>
    /// The same for mask bytes 4–7. AVX2 applies it to the upper 128-bit lane, because the byte
    /// shuffle cannot cross lanes.
    /// </summary>
    private static readonly Vector128<byte> BroadcastNextFour = Vector128.Create(
        (byte)4, 4, 4, 4, 5, 5, 5, 5, 6, 6, 6, 6, 7, 7, 7, 7);

    internal static void Blend(
        ReadOnlySpan<byte> foreground,
        ReadOnlySpan<byte> background,
        ReadOnlySpan<byte> mask,
        Span<byte> destination,
        bool useSimd = true)
    {
        // Four destination bytes per mask byte. checked makes an overflowing count throw rather
        // than wrap. An empty mask gives zero, and every loop is skipped.
        var length = checked(mask.Length * 4);
        // Only a minimum length is required, so extra bytes are left untouched. This one check
        // keeps all the unchecked loads and stores below in range.
        if (foreground.Length < length || background.Length < length || destination.Length < length)
        {
            throw new ArgumentException("Pixel and mask dimensions differ.");
        }

        ref var foregroundReference = ref MemoryMarshal.GetReference(foreground);
        ref var backgroundReference = ref MemoryMarshal.GetReference(background);
        ref var maskReference = ref MemoryMarshal.GetReference(mask);
        ref var destinationReference = ref MemoryMarshal.GetReference(destination);
        var offset = 0;

        // Runs while at least 32 bytes remain, so the eight-byte mask read at offset / 4 ends at
        // or before the mask's end.
        if (useSimd && Avx2.IsSupported)
        {
            var broadcastMask = Vector256.Create(BroadcastFirstFour, BroadcastNextFour);
            var full = Vector256.Create((ushort)255);
            var rounding = Vector256.Create((ushort)127);
            var increment = Vector256.Create((ushort)1);
            // Bytes 00 00 00 FF per little-endian uint. OR-ing this sets every pixel's fourth byte
            // to 255, whatever the blend computed there.
            var alpha = Vector256.AsByte(Vector256.Create(0xFF000000u));
            for (; offset <= length - Vector256<byte>.Count; offset += Vector256<byte>.Count)
            {
                var maskWord = Vector128.CreateScalar(Unsafe.ReadUnaligned<ulong>(
                    ref Unsafe.Add(ref maskReference, offset / 4))).AsByte();
                var expanded = Vector256.Create(maskWord, maskWord);
                var permuted = Avx2.Shuffle(expanded, broadcastMask);
                var value = Vector256.LoadUnsafe(ref foregroundReference, (nuint)offset);
                var under = Vector256.LoadUnsafe(ref backgroundReference, (nuint)offset);
                // Zero-extends bytes to ushort. fg·m + bg·(255−m) is at most 65025, and with 127
                // added it still fits in 16 bits.
                var expandedLower = Vector256.AsUInt16(Avx2.ConvertToVector256Int16(Vector256.GetLower(permuted)));
                var expandedUpper = Vector256.AsUInt16(Avx2.ConvertToVector256Int16(Vector256.GetUpper(permuted)));
                var blendedLower = Vector256.AsUInt16(Avx2.ConvertToVector256Int16(Vector256.GetLower(value))) *
                    expandedLower +
                    Vector256.AsUInt16(Avx2.ConvertToVector256Int16(Vector256.GetLower(under))) *
                    (full - expandedLower) + rounding;
                var blendedUpper = Vector256.AsUInt16(Avx2.ConvertToVector256Int16(Vector256.GetUpper(value))) *
                    expandedUpper +
                    Vector256.AsUInt16(Avx2.ConvertToVector256Int16(Vector256.GetUpper(under))) *
                    (full - expandedUpper) + rounding;
                // Adding 1 and x >> 8 before shifting by 8 equals integer division by 255 for
                // these sums. For example, 65152 + 1 + 254 = 65407, and shifting gives 255 = 65152
                // / 255. The upper half finishes its shift inside the pack call.
                var exactLower = (blendedLower + increment + (blendedLower >> 8)) >> 8;
                var blended = blendedUpper + increment + (blendedUpper >> 8);
                // Pack works within each of the two 128-bit lanes, which interleaves the halves. Permute
                // restores source order while preserving every packed byte exactly.
                var packed = Avx2.Permute4x64(Vector256.AsUInt64(Avx2.PackUnsignedSaturate(
                    Vector256.AsInt16(exactLower), Vector256.AsInt16(blended >> 8))), 0b11_01_10_00).AsByte();
                Vector256.StoreUnsafe(packed | alpha, ref destinationReference, (nuint)offset);
            }
        }

        // Handles at most one 16-byte block left after AVX2, or every such block when AVX2 is
        // absent.
        if (useSimd && Ssse3.IsSupported)
        {
            var full = Vector128.Create((ushort)255);
            var rounding = Vector128.Create((ushort)127);
            var increment = Vector128.Create((ushort)1);
            var alpha = Vector128.AsByte(Vector128.Create(0xFF000000u));
            for (; offset <= length - Vector128<byte>.Count; offset += Vector128<byte>.Count)
            {
                var word = Vector128.CreateScalar(Unsafe.ReadUnaligned<uint>(
                    ref Unsafe.Add(ref maskReference, offset / 4))).AsByte();
                var expanded = Ssse3.Shuffle(word, BroadcastFirstFour);
                var value = Vector128.LoadUnsafe(ref foregroundReference, (nuint)offset);
                var under = Vector128.LoadUnsafe(ref backgroundReference, (nuint)offset);
                var expandedLower = Vector128.AsUInt16(Sse2.UnpackLow(expanded, Vector128<byte>.Zero));
                var expandedUpper = Vector128.AsUInt16(Sse2.UnpackHigh(expanded, Vector128<byte>.Zero));
                var blendedLower = Vector128.AsUInt16(Sse2.UnpackLow(value, Vector128<byte>.Zero)) * expandedLower +
                    Vector128.AsUInt16(Sse2.UnpackLow(under, Vector128<byte>.Zero)) * (full - expandedLower) +
                    rounding;
                var blendedUpper = Vector128.AsUInt16(Sse2.UnpackHigh(value, Vector128<byte>.Zero)) * expandedUpper +
                    Vector128.AsUInt16(Sse2.UnpackHigh(under, Vector128<byte>.Zero)) * (full - expandedUpper) +
                    rounding;
                var lower = (blendedLower + increment + (blendedLower >> 8)) >> 8;
                var upper = (blendedUpper + increment + (blendedUpper >> 8)) >> 8;
                var packed = Sse2.PackUnsignedSaturate(Vector128.AsInt16(lower), Vector128.AsInt16(upper)).AsByte();
                Vector128.StoreUnsafe(packed | alpha, ref destinationReference, (nuint)offset);
            }
        }

        // Covers the remaining pixels, or all of them when useSimd is false. For 13 pixels: AVX2
        // takes bytes 0–31, SSSE3 takes bytes 32–47, and this loop takes the last pixel.
        while (offset < length)
        {
            var coverage = mask[offset / 4];
            for (var colour = 0; colour < 3; colour++)
            {
                // Example: foreground 200, background 100 and coverage 128 give (25600 + 12700 +
                // 127) / 255 = 150.
                destination[offset + colour] = (byte)((foreground[offset + colour] * coverage +
                    background[offset + colour] * (255 - coverage) + 127) / 255);
            }
            destination[offset + 3] = 255;
            offset += 4;
        }
    }
}
