/*
 * Resizes a byte mask plane from one fixed source size to one fixed target size by bilinear
 * interpolation with half-pixel centres and edge clamping. The constructor does all index and
 * weight math once, so each Resize call only reads the precomputed column tables (x0, x1, fx) and
 * row tables (row0, row1, fy). Resize checks both span lengths and then takes one of two paths.
 * The scalar path blends each output pixel directly. When AVX2 is allowed and present, a two-pass
 * path first blends every source row horizontally into the reused horizontal buffer, then blends
 * row pairs vertically 32 output bytes at a time.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace Zenrizo.Windows.Segmentation;

/// <summary>Precomputed matrix resize for a source-sized segmentation mask plane.</summary>
internal sealed class BilinearMaskResizer
{
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    private readonly int sourceLength;
    private readonly int width;
    private readonly int height;
    /// <summary>
    /// Per target column, x0 and x1 are the left and right source columns and fx is the weight of
    /// the right one; at the last source column x1 equals x0.
    /// </summary>
    private readonly int[] x0;
    private readonly int[] x1;
    /// <summary>
    /// Per target row, row0 and row1 are the offsets of the upper and lower source rows, already
    /// multiplied by sourceWidth, so the scalar loop indexes source directly.
    /// </summary>
    private readonly int[] row0;
    private readonly int[] row1;
    private readonly float[] fx;
    private readonly float[] fy;
    private readonly bool avx2;
    /// <summary>
    /// Holds sourceHeight rows of width horizontally blended floats; it is reused by every call, so
    /// an AVX2 instance must not run two Resize calls at once.
    /// </summary>
    private readonly float[] horizontal;

    /// <summary>
    /// Pack instructions work inside each 128-bit lane, leaving 4-byte groups ordered a0-3, b0-3,
    /// c0-3, d0-3, a4-7, b4-7, c4-7, d4-7; this dword permutation restores a0-7, b0-7, c0-7, d0-7.
    /// </summary>
    private static readonly Vector256<int> PackOrder = Vector256.Create(0, 4, 1, 5, 2, 6, 3, 7);

    /// <summary>Builds invariant source indices and weights for one fixed geometry.</summary>
    internal BilinearMaskResizer(int sourceWidth, int sourceHeight, int targetWidth,
        int targetHeight, bool allowSimd = true)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sourceWidth);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sourceHeight);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(targetWidth);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(targetHeight);
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        // Both areas are checked for int overflow, so the width * height length test in Resize
        // cannot wrap; the target product is kept only for that check.
        sourceLength = checked(sourceWidth * sourceHeight);
        _ = checked(targetWidth * targetHeight);
        width = targetWidth;
        height = targetHeight;
        x0 = new int[width]; x1 = new int[width]; fx = new float[width];
        row0 = new int[height]; row1 = new int[height]; fy = new float[height];
        for (var x = 0; x < width; x++)
        {
            // Maps pixel centres, e.g. sourceWidth 4 and width 8: x 1 gives 1.5*4/8-0.5 = 0.25, so
            // x0 0, x1 1, fx 0.25; x 0 gives -0.25, clamped to 0; x 7 gives 3.25, clamped to 3
            // with x1 also 3 and fx 0.
            var source = (x + 0.5f) * sourceWidth / width - 0.5f;
            source = Math.Clamp(source, 0, sourceWidth - 1);
            x0[x] = (int)source; x1[x] = Math.Min(x0[x] + 1, sourceWidth - 1); fx[x] = source - x0[x];
        }
        for (var y = 0; y < height; y++)
        {
            var source = (y + 0.5f) * sourceHeight / height - 0.5f;
            source = Math.Clamp(source, 0, sourceHeight - 1);
            var top = (int)source;
            row0[y] = top * sourceWidth;
            row1[y] = Math.Min(top + 1, sourceHeight - 1) * sourceWidth;
            fy[y] = source - top;
        }
        avx2 = allowSimd && Avx2.IsSupported;
        horizontal = avx2 ? new float[checked(sourceHeight * width)] : Array.Empty<float>();
    }

    /// <summary>Gets whether the SIMD path is selected.</summary>
    internal bool UsesAvx2 => avx2;

    /// <summary>Resizes <c>source</c> into <c>destination</c> without heap allocation.</summary>
    internal void Resize(ReadOnlySpan<byte> source, Span<byte> destination)
    {
        if (source.Length != sourceLength || destination.Length != width * height)
        {
            throw new ArgumentException(
                "Mask planes do not match the fixed resize geometry.");
        }
        if (avx2) { ResizeAvx2(source, destination); return; }
        for (var y = 0; y < height; y++)
        {
            var top = row0[y]; var bottom = row1[y]; var output = y * width; var vy = fy[y];
            for (var x = 0; x < width; x++)
            {
                var i = x0[x]; var j = x1[x]; var u = fx[x];
                var a = source[top + i] * (1f - u) + source[top + j] * u;
                var b = source[bottom + i] * (1f - u) + source[bottom + j] * u;
                // MathF.Round sends halves to even, matching RoundToNearestInteger on the AVX2
                // path; a blend of byte values stays within 0..255, so the cast does not wrap.
                destination[output + x] = (byte)MathF.Round(a * (1f - vy) + b * vy);
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    private void ResizeAvx2(ReadOnlySpan<byte> source, Span<byte> destination)
    {
        // The first pass blends each source row once at every target column, so target rows that
        // share a source row reuse that result.
        for (var row = 0; row < sourceHeight; row++)
        {
            var rowStart = row * sourceWidth; var output = row * width;
            for (var x = 0; x < width; x++)
            {
                var u = fx[x];
                horizontal[output + x] =
                    source[rowStart + x0[x]] * (1f - u) + source[rowStart + x1[x]] * u;
            }
        }
        ref var target = ref MemoryMarshal.GetReference(destination);
        for (var y = 0; y < height; y++)
        {
            // row0 holds a source byte offset; dividing by sourceWidth recovers the row index, and
            // multiplying by width gives its start in horizontal, e.g. row0 512 with sourceWidth
            // 256 and width 100 gives 200.
            var top = row0[y] / sourceWidth * width;
            var bottom = row1[y] / sourceWidth * width;
            var output = y * width; var vy = fy[y]; var iy = 1f - vy;
            var weight = Vector256.Create(vy);
            var complement = Vector256.Create(iy);
            var i = 0;
            // The bound i + 32 <= width keeps every 8-float load and the 32-byte store inside the
            // current row; columns after the last full block go through the scalar tail.
            for (; i + 32 <= width; i += 32)
            {
                var a = Value(horizontal, top, bottom, i, complement, weight);
                var b = Value(horizontal, top, bottom, i + 8, complement, weight);
                var c = Value(horizontal, top, bottom, i + 16, complement, weight);
                var d = Value(horizontal, top, bottom, i + 24, complement, weight);
                // Rounded ints are narrowed to 16 and then 8 bits with saturation; the values
                // already lie in 0..255, so nothing is clipped.
                var ab = Avx2.PackSignedSaturate(a, b); var cd = Avx2.PackSignedSaturate(c, d);
                var packed = Avx2.PackUnsignedSaturate(ab, cd);
                Vector256<byte> vector = Avx2.PermuteVar8x32(Vector256.AsInt32(packed), PackOrder).AsByte();
                vector.StoreUnsafe(ref target, (nuint)(output + i));
            }
            for (; i < width; i++)
                destination[output + i] = (byte)MathF.Round(horizontal[top + i] * iy + horizontal[bottom + i] * vy);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static Vector256<int> Value(float[] rows, int top, int bottom, int i,
        Vector256<float> complement, Vector256<float> weight)
    {
        // Loads skip bounds checks, so callers must pass offsets whose 8 floats lie inside one row
        // of rows.
        ref var first = ref MemoryMarshal.GetArrayDataReference(rows);
        return Avx.ConvertToVector256Int32(Avx.RoundToNearestInteger(
            Avx.Add(Avx.Multiply(Vector256.LoadUnsafe(in first, (nuint)(top + i)), complement),
                Avx.Multiply(Vector256.LoadUnsafe(in first, (nuint)(bottom + i)), weight))));
    }
}
