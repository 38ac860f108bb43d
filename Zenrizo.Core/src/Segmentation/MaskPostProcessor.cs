/*
 * Turns a segmentation plane into a feathered 8-bit mask and reports the share of output pixels
 * above 128 plus a frame-to-frame motion score. Process box-averages the input to quarter
 * resolution, compares it with the previous quarter plane for per-tile blend weights, closes it
 * with a 5x5 max then min, upsamples it and blends it over time into Smoothed. Smoothed values
 * from 8 to 247 form an edge band, widened by 6 pixels and blurred by an 11-tap Gaussian; other
 * pixels are only rounded. AVX2 and portable paths run these steps on buffers chosen in the
 * constructor, and ReusePrevious needs an earlier Process.
 */
using System;
using System.Diagnostics;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using System.Runtime.InteropServices;

namespace Zenrizo.Core.Segmentation;
/// <summary>Converts one segmentation plane into quarter-resolution inference state and a feathered final mask.</summary>
internal sealed class MaskPostProcessor
{
    /// <summary>Processing constants for the mask filter.</summary>
    internal static class Constants
    {
        /// <summary>
        /// Each quarter pixel is the rounded mean of a 4x4 block of input pixels, or of the smaller
        /// block left at the right and bottom edges.
        /// </summary>
        internal const int QuarterScale = 4;
        internal const int CloseSize = 5;
        /// <summary>
        /// A motion tile spans 8x8 quarter pixels, which is the same area as MotionTileSize (32x32)
        /// full pixels; the alpha interpolation works in full pixels.
        /// </summary>
        internal const int MotionTileQuarterSize = 8;
        internal const int MotionTileSize = 32;
        internal const int AlphaPairAlignmentCheck = 1;
        /// <summary>
        /// Blend weight given to the new frame: 0.25 for still tiles, rising linearly to 0.85 for
        /// moving ones, between the two motion thresholds below.
        /// </summary>
        internal const float StationaryAlpha = 0.25f;
        internal const float MovingAlpha = 0.85f;
        /// <summary>
        /// Motion is a mean absolute difference per quarter pixel on the 0..255 scale.
        /// </summary>
        internal const double StationaryMotion = 2.0;
        internal const double MovingMotion = 12.0;
        /// <summary>
        /// Radius in pixels by which the edge band is dilated in each direction, giving a 13x13
        /// square.
        /// </summary>
        internal const int FeatherBand = 6;
        /// <summary>
        /// Gaussian sigma and half-width; the kernel therefore has 2*5+1 = 11 taps, which is why
        /// several arrays are sized 11.
        /// </summary>
        internal const double FeatherSigma = 1.5;
        internal const int FeatherRadius = 5;
        /// <summary>
        /// Smoothed values in [8, 247] are treated as edge pixels that get feathered; values
        /// outside are treated as settled background or foreground.
        /// </summary>
        internal const byte EdgeMinimum = 8;
        internal const byte EdgeMaximum = 247;
        internal const byte CoverageThreshold = 128;
        /// <summary>
        /// Blended values below this are forced to exactly 0, so a fading region settles at zero
        /// instead of shrinking toward it frame after frame.
        /// </summary>
        internal const float UnderflowFloor = 9.094947e-13f;
    }

    /// <summary>
    /// ExpandBandAvx2 reads from 6 columns left of column 0, so 8 zero bytes precede the copied
    /// row; the slack after it covers loads of 32 bytes that start up to 6 columns past the last
    /// block start, needing about width + 45 bytes in all.
    /// </summary>
    private const int PadRowLead = 8;
    private const int PadRowSlack = 80;

    private readonly bool _avx2;
    /// <summary>
    /// Quarter rows already interpolated horizontally to full width (quarterHeight by width); each
    /// output row blends two of these, and the plane survives between calls so ReusePrevious can
    /// blend again without a new input.
    /// </summary>
    private readonly float[] _rowH;
    /// <summary>
    /// Unexpanded band bits, 0 or 1 per pixel, written by UpscaleSmoothAndDetect on the AVX2 path.
    /// </summary>
    private readonly byte[] _band0;
    /// <summary>
    /// True where a row of _band0 has any set bit; ExpandBandAvx2 writes and reads scratch rows
    /// only for flagged rows, so unflagged rows there may hold old data.
    /// </summary>
    private readonly bool[] _rowHasBand0;
    private readonly byte[] _padRow;

    private readonly int _width;
    private readonly int _height;
    private readonly int _quarterWidth;
    private readonly int _quarterHeight;
    /// <summary>
    /// Last input given to Process; ReusePrevious copies it back out, and its length defines the
    /// accepted plane size.
    /// </summary>
    private readonly byte[] _previousRaw;
    private readonly byte[] _quarterRaw;
    private readonly byte[] _previousQuarterRaw;
    /// <summary>
    /// Closed quarter plane; both morphology passes go through _quarterScratch, so this buffer can
    /// be source and destination of the erosion.
    /// </summary>
    private readonly byte[] _quarterClosed;
    private readonly byte[] _quarterScratch;
    private readonly int _motionTileColumns;
    private readonly int _motionTileRows;
    /// <summary>
    /// Per-tile blend weights from the latest motion measurement, row-major over _motionTileColumns
    /// by _motionTileRows.
    /// </summary>
    private readonly float[] _tileAlpha;
    /// <summary>
    /// The same grid after a 3x3 max; all alpha interpolation reads this one.
    /// </summary>
    private readonly float[] _tileAlphaDilated;
    private readonly float[] _alphaRow;
    /// <summary>
    /// Dilated tile alphas interpolated vertically to the current output row, one value per tile
    /// column.
    /// </summary>
    private readonly float[] _alphaTileRow;
    /// <summary>
    /// For each full-res column, the tile pair whose centres bracket it and the linear weight
    /// between them; the three _alphaTop arrays do the same for rows.
    /// </summary>
    private readonly int[] _alphaLeft;
    private readonly int[] _alphaRight;
    private readonly float[] _alphaFractionX;
    private readonly int[] _alphaTop;
    private readonly int[] _alphaBottom;
    private readonly float[] _alphaFractionY;
    /// <summary>
    /// Expanded band mask that decides which pixels are blurred; on the AVX2 path rows not flagged
    /// in _rowHasBand may hold old data.
    /// </summary>
    private readonly byte[] _band;
    private readonly byte[] _bandScratch;
    /// <summary>
    /// Upsampled closed plane used only on the portable path; empty when AVX2 is in use.
    /// </summary>
    private readonly float[] _closed;
    /// <summary>
    /// Temporal state: each frame's estimate is blended into this plane, so it must persist between
    /// calls and is overwritten on the first frame after Reset.
    /// </summary>
    private readonly float[] _smoothed;
    private readonly float[] _blurHorizontal;
    /// <summary>
    /// Normalized 11-tap Gaussian weights, index = offset + 5.
    /// </summary>
    private readonly float[] _kernel;
    /// <summary>
    /// Per output column, the two quarter columns to interpolate between and the weight of the
    /// right one.
    /// </summary>
    private readonly int[] _left;
    private readonly int[] _right;
    private readonly float[] _fractionX;
    /// <summary>
    /// These hold quarter-plane offsets (quarter row times _quarterWidth), not row indices; the
    /// AVX2 path divides them back to rows.
    /// </summary>
    private readonly int[] _topRow;
    private readonly int[] _bottomRow;
    private readonly float[] _fractionY;
    /// <summary>
    /// Running per-column count of band rows inside the vertical window of ExpandBand.
    /// </summary>
    private readonly int[] _verticalOccupancy;
    /// <summary>
    /// For each output row, 11 clamped row start offsets for taps -5..+5 of the vertical blur.
    /// </summary>
    private readonly int[] _featherRows;
    private readonly bool[] _rowHasBand;
    /// <summary>
    /// False until the first Process and after Reset; it selects copy-instead-of-blend, skips
    /// motion, and makes ReusePrevious throw.
    /// </summary>
    private bool _hasHistory;

    /// <summary>
    /// Allocates every buffer once for a fixed resolution so processing calls do not allocate;
    /// buffers of the unused path are left as empty arrays.
    /// </summary>
    internal MaskPostProcessor(int width, int height, bool allowSimd = true)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(width);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(height);
        _avx2 = allowSimd && Avx2.IsSupported;
        _width = width;
        _height = height;
        // Ceiling division: width 1921 gives 481 quarter columns, the last covering a single input
        // column; checked makes a width near int.MaxValue throw instead of wrapping.
        _quarterWidth = checked(width + 3) / 4;
        _quarterHeight = checked(height + 3) / 4;
        var pixels = checked(width * height);
        var quarterPixels = checked(_quarterWidth * _quarterHeight);
        // Tile counts are ceilings too: 481 quarter columns give 61 tile columns, the last one
        // partial.
        _motionTileColumns = (_quarterWidth + Constants.MotionTileQuarterSize - 1) / Constants.MotionTileQuarterSize; _motionTileRows = (_quarterHeight + Constants.MotionTileQuarterSize - 1) / Constants.MotionTileQuarterSize; _tileAlpha = new float[checked(_motionTileColumns * _motionTileRows)]; _tileAlphaDilated = new float[_tileAlpha.Length];
        _alphaRow = new float[width]; _alphaTileRow = new float[_motionTileColumns]; _alphaLeft = new int[width]; _alphaRight = new int[width]; _alphaFractionX = new float[width]; _alphaTop = new int[height]; _alphaBottom = new int[height]; _alphaFractionY = new float[height];
        InitializeAlphaCoordinates(width, _motionTileColumns, _alphaLeft, _alphaRight, _alphaFractionX);
        InitializeAlphaCoordinates(height, _motionTileRows, _alphaTop, _alphaBottom, _alphaFractionY);
        _previousRaw = new byte[pixels];
        _quarterRaw = new byte[quarterPixels];
        _previousQuarterRaw = new byte[quarterPixels];
        _quarterClosed = new byte[quarterPixels];
        _quarterScratch = new byte[quarterPixels];
        _band = new byte[pixels];
        _bandScratch = new byte[pixels];
        // _closed serves only the portable path; _rowH, _band0, _rowHasBand0 and _padRow serve
        // only the AVX2 path.
        _closed = _avx2 ? [] : new float[pixels]; _rowH = _avx2 ? new float[checked(_quarterHeight * width)] : []; _band0 = _avx2 ? new byte[pixels] : []; _rowHasBand0 = _avx2 ? new bool[height] : []; _padRow = _avx2 ? new byte[checked(width + PadRowSlack)] : [];
        _smoothed = new float[pixels];
        _blurHorizontal = new float[pixels];
        _kernel = new float[11];
        _left = new int[width];
        _right = new int[width];
        _fractionX = new float[width];
        _topRow = new int[height];
        _bottomRow = new int[height];
        _fractionY = new float[height];
        _verticalOccupancy = new int[width];
        _featherRows = new int[checked(height * _kernel.Length)];
        _rowHasBand = new bool[height];
        for (var index = 0; index < width; index++)
        {
            // Maps pixel centres onto quarter-pixel centres: column 5 gives 5.5/4 - 0.5 = 0.875,
            // so left 0, right 1, weight 0.875; column 0 gives -0.375 and is clamped to 0.
            var position = Math.Clamp((index + 0.5f) / Constants.QuarterScale - 0.5f, 0, _quarterWidth - 1);
            _left[index] = (int)position; _right[index] = Math.Min(_left[index] + 1, _quarterWidth - 1); _fractionX[index] = position - _left[index];
        }
        for (var y = 0; y < height; y++)
        {
            var position = Math.Clamp((y + 0.5f) / Constants.QuarterScale - 0.5f, 0, _quarterHeight - 1);
            // Offsets are stored premultiplied by _quarterWidth so the portable upscale indexes
            // the quarter plane directly.
            var quarterY = (int)position; _topRow[y] = quarterY * _quarterWidth; _bottomRow[y] = Math.Min(quarterY + 1, _quarterHeight - 1) * _quarterWidth; _fractionY[y] = position - quarterY;
            for (var offset = -Constants.FeatherRadius; offset <= Constants.FeatherRadius; offset++)
            {
                // Clamping repeats the edge row: for y = 2 the taps at offsets -5 to -2 all read
                // row 0.
                _featherRows[y * _kernel.Length + offset + Constants.FeatherRadius] = Math.Clamp(y + offset, 0, height - 1) * width;
            }
        }
        var sum = 0.0;
        for (var offset = -Constants.FeatherRadius; offset <= Constants.FeatherRadius; offset++)
        {
            // Weight is exp(-d²/4.5): 1 at the centre, about 0.80 at d = 1 and under 0.004 at d =
            // 5, before normalization.
            var weight = Math.Exp(-(offset * offset) / (2 * Constants.FeatherSigma * Constants.FeatherSigma));
            _kernel[offset + Constants.FeatherRadius] = (float)weight; sum += weight;
        }
        // Dividing by the total makes the taps sum to 1, so a flat area keeps its value through
        // the blur.
        for (var index = 0; index < _kernel.Length; index++)
        {
            _kernel[index] /= (float)sum;
        }
    }

    /// <summary>
    /// The next Process then acts as a first frame: motion reported as 0, no temporal blend, and
    /// Smoothed overwritten by the fresh estimate.
    /// </summary>
    internal void Reset()
    {
        _hasHistory = false;
    }

    /// <summary>
    /// Temporal plane on the 0..255 scale; meaningful only after at least one Process.
    /// </summary>
    internal ReadOnlySpan<float> Smoothed => _smoothed;
    internal bool UsesAvx2 => _avx2;

    /// <summary>
    /// Set by TimedFeather: time before feathering, feathering time, and the count of rows that
    /// held expanded band pixels.
    /// </summary>
    internal long LastPrepareTicks { get; private set; }
    internal long LastFeatherTicks { get; private set; }
    internal int LastBandRows { get; private set; }
    /// <summary>
    /// Rebuilt for each band row by FeatherVerticalAvx2: per tap, the plane to read and the clamped
    /// row offset.
    /// </summary>
    private readonly float[][] _tapPlanes = new float[11][];
    private readonly int[] _tapOffsets = new int[11];

    /// <summary>
    /// Places 8 current and 8 previous quarter bytes in the low half of two vectors with zero upper
    /// halves, so element 0 of the SAD result is the sum of those 8 absolute differences; the
    /// caller must keep index + 8 inside the plane.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int QuarterMotion8(int index)
        => Sse2.SumAbsoluteDifferences(Vector128.AsByte(Vector128.CreateScalar(Unsafe.ReadUnaligned<ulong>(in _quarterRaw[index]))), Vector128.AsByte(Vector128.CreateScalar(Unsafe.ReadUnaligned<ulong>(in _previousQuarterRaw[index])))).GetElement(0);

    /// <summary>
    /// Motion and tile alphas must be computed before the current quarter plane replaces
    /// _previousQuarterRaw at the end; on a first frame both are skipped and the estimate is stored
    /// unblended.
    /// </summary>
    private double PrepareAvx2(ReadOnlySpan<byte> raw)
    {
        DownsampleAvx2(raw);
        var motion = _hasHistory ? MotionScore() : 0.0;
        if (_hasHistory)
        {
            UpdateLocalAlphas();
        }
        // A 5x5 max then 5x5 min fills dark holes and gaps that fit inside the window while
        // keeping larger shapes roughly in place.
        MorphologyAvx2(_quarterRaw, _quarterClosed, true);
        MorphologyAvx2(_quarterClosed, _quarterClosed, false);
        HorizontalRows();
        UpscaleSmoothAndDetect(!_hasHistory);
        // Saved for ReusePrevious, which hands this plane back to its caller.
        raw.CopyTo(_previousRaw);
        _quarterRaw.CopyTo(_previousQuarterRaw, 0);
        _hasHistory = true;
        return motion;
    }

    /// <summary>
    /// These loads and stores skip bounds checks; each caller keeps index plus 32 bytes or 8 floats
    /// inside the array.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)] private static Vector256<float> Load(float[] array, int index) => Vector256.LoadUnsafe(in MemoryMarshal.GetArrayDataReference(array), (uint)index);
    [MethodImpl(MethodImplOptions.AggressiveInlining)] private static void Store(Vector256<float> value, float[] array, int index) => Vector256.StoreUnsafe(value, ref MemoryMarshal.GetArrayDataReference(array), (uint)index);
    [MethodImpl(MethodImplOptions.AggressiveInlining)] private static Vector256<byte> Load(byte[] array, int index) => Vector256.LoadUnsafe(in MemoryMarshal.GetArrayDataReference(array), (uint)index);
    [MethodImpl(MethodImplOptions.AggressiveInlining)] private static void Store(Vector256<byte> value, byte[] array, int index) => Vector256.StoreUnsafe(value, ref MemoryMarshal.GetArrayDataReference(array), (uint)index);
    /// <summary>
    /// Widens 8 band bytes to ints and compares with zero, giving all-ones float lanes where the
    /// pixel is outside the band, ready as a BlendVariable selector.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)] private static Vector256<float> OutsideBand(byte[] band, int index) => Avx2.CompareEqual(Avx2.ConvertToVector256Int32(Vector128.AsByte(Vector128.CreateScalar(Unsafe.ReadUnaligned<ulong>(in Unsafe.Add(ref MemoryMarshal.GetArrayDataReference(band), index))))), Vector256<int>.Zero).AsSingle();
    /// <summary>
    /// Packing 4x8 ints to bytes works within 128-bit lanes, leaving 4-byte groups in order a0-3,
    /// b0-3, c0-3, d0-3, a4-7, b4-7, c4-7, d4-7; this permutation restores a0..d7 order.
    /// </summary>
    private static readonly Vector256<int> PackOrder = Vector256.Create(0, 4, 1, 5, 2, 6, 3, 7);
    [MethodImpl(MethodImplOptions.AggressiveInlining)] private static Vector256<byte> PackSigned(Vector256<int> a, Vector256<int> b, Vector256<int> c, Vector256<int> d) => Avx2.PermuteVar8x32(Avx2.PackSignedSaturate(Avx2.PackSignedSaturate(a, b), Avx2.PackSignedSaturate(c, d)).AsInt32(), PackOrder).AsByte();
    [MethodImpl(MethodImplOptions.AggressiveInlining)] private static Vector256<byte> PackUnsigned(Vector256<int> a, Vector256<int> b, Vector256<int> c, Vector256<int> d) => Avx2.PermuteVar8x32(Avx2.PackUnsignedSaturate(Avx2.PackSignedSaturate(a, b), Avx2.PackSignedSaturate(c, d)).AsInt32(), PackOrder).AsByte();

    /// <summary>
    /// Vector path for whole 4x4 blocks in runs of 8 quarter pixels; the scalar loop handles what
    /// is left in each quarter row.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    private void DownsampleAvx2(ReadOnlySpan<byte> raw)
    {
        ref var source = ref MemoryMarshal.GetReference(raw);
        var ones = Vector256.Create((short)1);
        var rounding = Vector256.Create(8);
        var packOrder = Vector256.Create(0, 1, 4, 5, 2, 3, 6, 7);
        // Only quarter rows whose four source rows all exist take the vector path; a partial
        // bottom row goes to the scalar loop.
        var fullRows = _height / 4;
        for (var quarterY = 0; quarterY < _quarterHeight; quarterY++)
        {
            var quarterX = 0;
            if (quarterY < fullRows)
            {
                var baseRow = quarterY * 4 * _width;
                // Each step reads 32 input columns and writes 8 quarter pixels, and runs only
                // while those 32 columns end inside the row.
                for (; quarterX * 4 + 32 <= _width; quarterX += 8)
                {
                    var index = baseRow + quarterX * 4;
                    var left = Vector256<short>.Zero;
                    var right = Vector256<short>.Zero;
                    for (var row = 0; row < 4; row++)
                    {
                        // Summing four rows per column stays within 4 * 255 = 1020, so 16-bit
                        // lanes cannot overflow.
                        var block = Vector256.LoadUnsafe(in source, (uint)(index + row * _width));
                        left = Avx2.Add(left, Avx2.ConvertToVector256Int16(block.GetLower()));
                        right = Avx2.Add(right, Avx2.ConvertToVector256Int16(block.GetUpper()));
                    }
                    // Adjacent-pair sums followed by a horizontal add give four-column block sums
                    // in order q0,q1,q4,q5 | q2,q3,q6,q7; the permute puts them in q0..q7 order,
                    // and +8 >> 4 rounds the mean of 16, e.g. 2000 gives 2008 >> 4 = 125.
                    var sums = Avx2.ShiftRightLogical(Avx2.Add(Avx2.PermuteVar8x32(Avx2.HorizontalAdd(Avx2.MultiplyAddAdjacent(left, ones), Avx2.MultiplyAddAdjacent(right, ones)), packOrder), rounding), 4);
                    // Each 128-bit lane now repeats its four results, so 32-bit element 0 holds
                    // quarters 0-3 and element 4 holds quarters 4-7.
                    var quarters = Avx2.PackUnsignedSaturate(Avx2.PackSignedSaturate(sums, sums), Avx2.PackSignedSaturate(sums, sums)).AsUInt32();
                    var output = quarterY * _quarterWidth + quarterX;
                    Unsafe.WriteUnaligned(ref _quarterRaw[output], quarters.GetElement(0));
                    Unsafe.WriteUnaligned(ref _quarterRaw[output + 4], quarters.GetElement(4));
                }
            }
            // Scalar blocks average only pixels inside the frame, so edge blocks use their true
            // pixel count.
            for (; quarterX < _quarterWidth; quarterX++)
            {
                var bottom = Math.Min((quarterY + 1) * 4, _height); var right = Math.Min((quarterX + 1) * 4, _width); var left = quarterX * 4;
                var count = (bottom - quarterY * 4) * (right - left); var sum = 0;
                for (var row = quarterY * 4; row < bottom; row++)
                {
                    for (var column = left; column < right; column++)
                    {
                        sum += raw[row * _width + column];
                    }
                }
                // Adds half the count to round: a 2x4 edge block summing 1000 gives (1000 + 4) / 8
                // = 125.
                _quarterRaw[quarterY * _quarterWidth + quarterX] = (byte)((sum + count / 2) / count);
            }
        }
    }

    /// <summary>
    /// Separable 5x5 max or min: a horizontal pass into _quarterScratch, then a vertical pass into
    /// the destination, so source and destination may be the same array.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    private void MorphologyAvx2(byte[] source, byte[] destination, bool maximum)
    {
        var width = _quarterWidth; var height = _quarterHeight; var scratch = _quarterScratch;
        for (var y = 0; y < height; y++)
        {
            var row = y * width;
            for (var x = 0; x < width; x++)
            {
                // Loads run from x - 2 to x + 33, so the vector step needs two columns on the left
                // and a full 32 plus 2 on the right.
                if (x >= 2 && x + 34 <= width)
                {
                    var value = Load(source, row + x - 2);
                    for (var offset = -1; offset <= 2; offset++)
                    {
                        var neighbor = Load(source, row + x + offset);
                        value = maximum ? Avx2.Max(value, neighbor) : Avx2.Min(value, neighbor);
                    }
                    Store(value, scratch, row + x);
                    // Together with the loop increment this advances exactly 32 columns.
                    x += 31;
                    continue;
                }
                // Starting from 0 for max and 255 for min means a window clipped at an edge only
                // considers pixels that exist.
                var edge = maximum ? (byte)0 : (byte)255;
                for (var candidate = Math.Max(0, x - 2); candidate <= Math.Min(width - 1, x + 2); candidate++)
                {
                    edge = maximum ? Math.Max(edge, source[row + candidate]) : Math.Min(edge, source[row + candidate]);
                }
                scratch[row + x] = edge;
            }
        }
        for (var y = 0; y < height; y++)
        {
            var first = Math.Max(0, y - 2); var last = Math.Min(height - 1, y + 2); var output = y * width; var x = 0;
            for (; x + 32 <= width; x += 32)
            {
                var value = Load(scratch, first * width + x);
                for (var depth = first + 1; depth <= last; depth++)
                {
                    var neighbor = Load(scratch, depth * width + x);
                    value = maximum ? Avx2.Max(value, neighbor) : Avx2.Min(value, neighbor);
                }
                Store(value, destination, output + x);
            }
            for (; x < width; x++)
            {
                var edge = maximum ? (byte)0 : (byte)255;
                for (var depth = first; depth <= last; depth++)
                {
                    edge = maximum ? Math.Max(edge, scratch[depth * width + x]) : Math.Min(edge, scratch[depth * width + x]);
                }
                destination[output + x] = edge;
            }
        }
    }

    /// <summary>
    /// Interpolates each closed quarter row horizontally to full width into _rowH; the vertical
    /// blend between two such rows happens per output row in UpscaleSmoothAndDetect.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    private void HorizontalRows()
    {
        for (var sourceY = 0; sourceY < _quarterHeight; sourceY++)
        {
            var source = sourceY * _quarterWidth;
            var destination = sourceY * _width;
            for (var x = 0; x < _width; x++)
            {
                var weight = _fractionX[x];
                _rowH[destination + x] = _quarterClosed[source + _left[x]] * (1 - weight) + _quarterClosed[source + _right[x]] * weight;
            }
        }
    }

    /// <summary>
    /// Finishes the bilinear upscale from _rowH, blends it into _smoothed and marks band pixels in
    /// _band0; first stores the estimate as is, reuse blends with the still alpha, otherwise alpha
    /// is interpolated per pixel from the dilated tile grid.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    private void UpscaleSmoothAndDetect(bool first, bool reuse = false)
    {
        var floor = Vector256.Create(Constants.UnderflowFloor);
        var low = Vector256.Create((float)Constants.EdgeMinimum);
        var high = Vector256.Create((float)Constants.EdgeMaximum);
        var one = Vector256.Create((byte)1);
        var stationaryA = Vector256.Create(Constants.StationaryAlpha);
        var stationaryInverse = Vector256.Create(1 - Constants.StationaryAlpha);
        for (var y = 0; y < _height; y++)
        {
            var row = y * _width;
            // Turns the stored quarter-plane offsets back into quarter rows, then into row offsets
            // in _rowH.
            var top = _topRow[y] / _quarterWidth * _width; var bottom = _bottomRow[y] / _quarterWidth * _width;
            var fractionY = _fractionY[y]; var inverseY = 1 - fractionY;
            var fractionYVector = Vector256.Create(fractionY); var inverseYVector = Vector256.Create(inverseY);
            // Per-pixel alphas are needed only when blending a new frame; first and reuse use a
            // fixed or unused alpha.
            var spatial = !first && !reuse;
            if (spatial) { PrepareAlphaTileRow(y); }
            Vector256<float> startA = default, slopeA = default, startB = default, slopeB = default;
            var packedBands = Vector256<byte>.Zero;
            var x = 0;
            for (; x + 32 <= _width; x += 32)
            {
                // Alpha is linear within a tile pair, so it is a start value plus slope times the
                // column fraction; one pair serves 16 columns, which CentrePair relies on.
                if (spatial)
                {
                    (startA, slopeA) = CentrePair(x);
                    (startB, slopeB) = CentrePair(x + 16);
                }
                // Handles 8 pixels: blends, stores into _smoothed and returns a lane mask that is
                // -1 where the result lies in the band.
                Vector256<int> PackTile(int i, Vector256<float> start, Vector256<float> slope)
                {
                    var estimate = Avx.Add(Avx.Multiply(Load(_rowH, top + i), inverseYVector), Avx.Multiply(Load(_rowH, bottom + i), fractionYVector));
                    var smoothed = estimate;
                    if (!first)
                    {
                        // Written this way the result equals InterpolatedAlpha for each column of
                        // the 16-column half block.
                        var alpha = reuse ? stationaryA : Avx.Add(start, Avx.Multiply(slope, Load(_alphaFractionX, i)));
                        var inverse = reuse ? stationaryInverse : Avx.Subtract(Vector256.Create(1f), alpha);
                        smoothed = Avx.Add(Avx.Multiply(estimate, alpha), Avx.Multiply(Load(_smoothed, row + i), inverse));
                        // The AND with the compare mask zeroes lanes below the floor, as the
                        // scalar tail does.
                        smoothed = Avx.And(smoothed, Avx.CompareGreaterThanOrEqual(smoothed, floor));
                    }
                    Store(smoothed, _smoothed, row + i);
                    return Avx.And(Avx.CompareGreaterThanOrEqual(smoothed, low), Avx.CompareLessThanOrEqual(smoothed, high)).AsInt32();
                }
                // Saturating packs keep -1 as 0xFF and 0 as 0; masking with 1 stores plain 0/1
                // bits.
                var packed = Avx2.And(PackSigned(PackTile(x, startA, slopeA), PackTile(x + 8, startA, slopeA), PackTile(x + 16, startB, slopeB), PackTile(x + 24, startB, slopeB)), one);
                Store(packed, _band0, row + x);
                packedBands = Avx2.Or(packedBands, packed);
            }
            // TestZ is true only when every byte is zero, so this records whether the vector part
            // of the row held any band pixel.
            var bandInRow = !Avx.TestZ(packedBands, packedBands);
            for (; x < _width; x++)
            {
                var estimate = _rowH[top + x] * inverseY + _rowH[bottom + x] * fractionY;
                // Scalar columns past the last full 32-pixel block use the same alpha rules as the
                // vector part.
                var alpha = reuse ? Constants.StationaryAlpha : first ? 0 : InterpolatedAlpha(x);
                var smoothed = first ? estimate : alpha * estimate + (1 - alpha) * _smoothed[row + x];
                if (!first && smoothed < Constants.UnderflowFloor)
                {
                    smoothed = 0;
                }
                _smoothed[row + x] = smoothed;
                var inBand = smoothed >= Constants.EdgeMinimum && smoothed <= Constants.EdgeMaximum ? (byte)1 : (byte)0;
                _band0[row + x] = inBand;
                bandInRow |= inBand != 0;
            }
            _rowHasBand0[y] = bandInRow;
        }
    }

    /// <summary>
    /// Returns the left tile alpha and its difference to the right one for column i; interior tile
    /// centres sit at 32k + 15.5, so pairs change only at column multiples of 16 and one pair fits
    /// the whole half block.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private (Vector256<float> Start, Vector256<float> Slope) CentrePair(int i)
    {
        var start = _alphaTileRow[_alphaLeft[i]];
        return (Vector256.Create(start), Vector256.Create(_alphaTileRow[_alphaRight[i]] - start));
    }

    /// <summary>
    /// Band expansion must come first, since both blur passes decide from _band and _rowHasBand
    /// which pixels to blur.
    /// </summary>
    private double FeatherAvx2(Span<byte> final)
    {
        ExpandBandAvx2();
        FeatherHorizontalAvx2();
        return FeatherVerticalAvx2(final);
    }

    /// <summary>
    /// Dilates _band0 by 6 pixels: a horizontal OR over 13 columns into _bandScratch, then a
    /// vertical OR over 13 rows into _band, setting _rowHasBand.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    private void ExpandBandAvx2()
    {
        const int radius = Constants.FeatherBand; var scratch = _bandScratch;
        for (var y = 0; y < _height; y++)
        {
            // Rows without band bits are skipped here and their scratch rows left stale; the
            // vertical pass reads scratch only for flagged rows.
            if (!_rowHasBand0[y]) { continue; }
            var row = y * _width;
            // Expand the 8-bit row by a horizontal OR on a zero-padded copy.
            // The copy keeps unaligned edge accesses inside the array.
            Array.Clear(_padRow, 0, PadRowLead);
            Array.Copy(_band0, row, _padRow, PadRowLead, _width);
            Array.Clear(_padRow, PadRowLead + _width, _padRow.Length - PadRowLead - _width);
            for (var x = 0; x < _width; x += 32)
            {
                // Starting 6 columns left and ORing 13 shifted loads gives each lane the OR of its
                // 13-column window; the zero padding stands in for columns outside the row.
                var merged = Load(_padRow, PadRowLead + x - radius);
                for (var offset = -radius + 1; offset <= radius; offset++)
                {
                    merged |= Load(_padRow, PadRowLead + x + offset);
                }
                // A final partial block writes only the columns that exist.
                if (x + 32 <= _width)
                {
                    Store(merged, scratch, row + x);
                }
                else
                {
                    for (var tail = 0; x + tail < _width; tail++)
                    {
                        scratch[row + x + tail] = merged.GetElement(tail);
                    }
                }
            }
        }
        for (var y = 0; y < _height; y++)
        {
            var first = Math.Max(0, y - radius); var last = Math.Min(_height - 1, y + radius); var hasBand = false;
            for (var candidate = first; candidate <= last; candidate++) { hasBand |= _rowHasBand0[candidate]; }
            // With no flagged row in reach, this _band row is left untouched; later passes test
            // _rowHasBand before reading _band.
            if (!hasBand) { _rowHasBand[y] = false; continue; }
            var output = y * _width; var merged = Vector256<byte>.Zero;
            var x = 0;
            for (; x + 32 <= _width; x += 32)
            {
                var vertical = Vector256<byte>.Zero;
                for (var sourceY = first; sourceY <= last; sourceY++)
                {
                    if (_rowHasBand0[sourceY]) { vertical |= Load(scratch, sourceY * _width + x); }
                }
                Store(vertical, _band, output + x);
                merged |= vertical;
            }
            var rowHasBand = !Avx.TestZ(merged, merged);
            for (; x < _width; x++)
            {
                var value = 0;
                for (var candidate = first; candidate <= last; candidate++)
                {
                    if (_rowHasBand0[candidate]) { value |= scratch[candidate * _width + x]; }
                }
                _band[output + x] = (byte)value;
                rowHasBand |= value != 0;
            }
            _rowHasBand[y] = rowHasBand;
        }
    }

    /// <summary>
    /// Blurs band pixels along rows with the 11-tap kernel; rows without band pixels are skipped,
    /// so _blurHorizontal holds valid data only for rows flagged in _rowHasBand.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    private void FeatherHorizontalAvx2()
    {
        for (var y = 0; y < _height; y++)
        {
            if (!_rowHasBand[y]) { continue; }
            var row = y * _width;
            int x = 0;
            // The first 5 columns need clamped taps, so they go to HorizontalScalar.
            for (; x < Math.Min(Constants.FeatherRadius, _width); x++)
            {
                _blurHorizontal[row + x] = HorizontalScalar(row, x);
            }
            // A block of 8 reads columns x - 5 to x + 12, so it runs only while those lie inside
            // the row.
            for (; x + 8 + Constants.FeatherRadius <= _width; x += 8)
            {
                var keep = OutsideBand(_band, row + x);
                // MoveMask 0xff means all 8 pixels are outside the band and simply keep their
                // smoothed value.
                if (Avx.MoveMask(keep) == 0xff)
                {
                    Store(Load(_smoothed, row + x), _blurHorizontal, row + x);
                    continue;
                }
                var blurred = Vector256<float>.Zero;
                for (var offset = -Constants.FeatherRadius; offset <= Constants.FeatherRadius; offset++)
                {
                    blurred = Avx.Add(blurred, Avx.Multiply(Load(_smoothed, row + x + offset), Vector256.Create(_kernel[offset + Constants.FeatherRadius])));
                }
                // Blurred values go only to band lanes; other lanes keep _smoothed.
                Store(Avx.BlendVariable(blurred, Load(_smoothed, row + x), keep), _blurHorizontal, row + x);
            }
            for (; x < _width; x++)
            {
                _blurHorizontal[row + x] = HorizontalScalar(row, x);
            }
        }
    }

    /// <summary>
    /// Clamped taps repeat the edge pixel: for x = 1 the taps at offsets -5 to -1 all read column
    /// 0.
    /// </summary>
    private float HorizontalScalar(int row, int x)
    {
        if (_band[row + x] == 0)
        {
            return _smoothed[row + x];
        }
        var blurred = 0f;
        for (var offset = -Constants.FeatherRadius; offset <= Constants.FeatherRadius; offset++)
        {
            blurred += _smoothed[row + Math.Clamp(x + offset, 0, _width - 1)] * _kernel[offset + Constants.FeatherRadius];
        }
        return blurred;
    }

    /// <summary>
    /// Blurs band pixels along columns, converts every pixel to a byte in final and counts pixels
    /// above CoverageThreshold.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    private double FeatherVerticalAvx2(Span<byte> final)
    {
        ref var destination = ref MemoryMarshal.GetReference(final);
        // XOR with 0x80 shifts bytes so a signed compare gives unsigned order.
        var sign = Vector256.Create(sbyte.MinValue);
        long foreground = 0;
        var taps = _kernel.Length;
        for (var y = 0; y < _height; y++)
        {
            var row = y * _width;
            var rowIndexBase = y * taps;
            var active = _rowHasBand[y];
            if (active)
            {
                for (var tap = 0; tap < taps; tap++)
                {
                    var offset = _featherRows[rowIndexBase + tap];
                    _tapOffsets[tap] = offset;
                    // A row not flagged has no band pixels, so its horizontal result would equal
                    // _smoothed; reading _smoothed gives the same value without touching stale
                    // _blurHorizontal rows.
                    _tapPlanes[tap] = _rowHasBand[offset / _width] ? _blurHorizontal : _smoothed;
                }
            }
            Vector256<int> FeatherVector(int i)
            {
                var smoothed = Load(_smoothed, row + i);
                if (active)
                {
                    var keep = OutsideBand(_band, row + i);
                    if (Avx.MoveMask(keep) != 0xff)
                    {
                        var blurred = Vector256<float>.Zero;
                        for (var tap = 0; tap < taps; tap++)
                        {
                            blurred = Avx.Add(blurred, Avx.Multiply(Load(_tapPlanes[tap], _tapOffsets[tap] + i), Vector256.Create(_kernel[tap])));
                        }
                        smoothed = Avx.BlendVariable(blurred, smoothed, keep);
                    }
                }
                // RoundToNearestInteger rounds halves to even, as MathF.Round does by default in
                // the tail loop; the unsigned pack then clamps to 0..255.
                return Avx.ConvertToVector256Int32(Avx.RoundToNearestInteger(smoothed));
            }
            var x = 0;
            for (; x + 32 <= _width; x += 32)
            {
                var pixels = PackUnsigned(FeatherVector(x), FeatherVector(x + 8), FeatherVector(x + 16), FeatherVector(x + 24));
                Vector256.StoreUnsafe(pixels, ref destination, (uint)(row + x));
                var byteLevels = Vector256.AsSByte(pixels);
                // After the XOR, 129 becomes 1 and counts while 128 becomes 0 and does not,
                // matching the scalar test output > 128.
                var over = Avx2.CompareGreaterThan(Avx2.Xor(byteLevels, sign), Vector256<sbyte>.Zero);
                var mask = Avx2.MoveMask(Vector256.AsByte(over));
                foreground += System.Numerics.BitOperations.PopCount((uint)mask);
            }
            for (; x < _width; x++)
            {
                var value = _smoothed[row + x];
                if (active && _band[row + x] != 0)
                {
                    value = 0;
                    for (var tap = 0; tap < taps; tap++)
                    {
                        value += _tapPlanes[tap][_tapOffsets[tap] + x] * _kernel[tap];
                    }
                }
                var output = (byte)Math.Clamp((int)MathF.Round(value), 0, 255);
                final[row + x] = output;
                foreground += output > Constants.CoverageThreshold ? 1 : 0;
            }
        }
        // Share of pixels above the threshold; final.Length equals width * height after
        // CheckLength.
        return (double)foreground / final.Length;
    }

    /// <summary>
    /// Both planes must hold exactly width * height bytes, since all indexing assumes that layout.
    /// </summary>
    private void CheckLength(int length)
    {
        if (length != _previousRaw.Length)
        {
            throw new ArgumentException("Mask plane length must match the configured frame resolution.");
        }
    }

    /// <summary>
    /// Portable counterpart of DownsampleAvx2 with the same rounded block means.
    /// </summary>
    private void Downsample(ReadOnlySpan<byte> raw)
    {
        for (var y = 0; y < _quarterHeight; y++)
        {
            for (var x = 0; x < _quarterWidth; x++)
            {
                var bottom = Math.Min((y + 1) * Constants.QuarterScale, _height); var right = Math.Min((x + 1) * Constants.QuarterScale, _width);
                var sum = 0; var left = x * Constants.QuarterScale; var count = (bottom - y * Constants.QuarterScale) * (right - left);
                for (var source = y * Constants.QuarterScale; source < bottom; source++)
                {
                    var offset = source * _width + left;
                    // Full-width blocks add their four bytes directly; edge blocks loop over the
                    // columns that exist.
                    if (right - left == 4)
                    {
                        sum += raw[offset] + raw[offset + 1] + raw[offset + 2] + raw[offset + 3];
                        continue;
                    }
                    for (var sourceX = left; sourceX < right; sourceX++)
                    {
                        sum += raw[source * _width + sourceX];
                    }
                }
                _quarterRaw[y * _quarterWidth + x] = (byte)((sum + count / 2) / count);
            }
        }
    }

    /// <summary>
    /// Mean absolute difference per quarter pixel, 0..255; if every quarter pixel changed by 10 the
    /// result is 10.0.
    /// </summary>
    private double MotionScore()
    {
        long total = 0; var i = 0;
        for (; i <= _quarterRaw.Length - Vector<byte>.Count; i += Vector<byte>.Count)
        {
            var current = new Vector<byte>(_quarterRaw, i); var previous = new Vector<byte>(_previousQuarterRaw, i);
            // Max minus min gives |a - b| for unsigned bytes; widening lets 16 values up to 255
            // sum to at most 4080 without leaving 16 bits.
            Vector.Widen(Vector.Max(current, previous) - Vector.Min(current, previous), out var low, out var high);
            total += Vector.Sum(low) + Vector.Sum(high);
        }
        for (; i < _quarterRaw.Length; i++) { total += Math.Abs(_quarterRaw[i] - _previousQuarterRaw[i]); }
        return (double)total / _quarterRaw.Length;
    }

    /// <summary>
    /// Averages absolute change over each 8x8 quarter tile, turns it into an alpha with
    /// AlphaForMotion, then dilates the grid; edge tiles are smaller and are averaged over their
    /// true size.
    /// </summary>
    private void UpdateLocalAlphas()
    {
        for (var tileY = 0; tileY < _quarterHeight; tileY += Constants.MotionTileQuarterSize)
        {
            var bottom = Math.Min(tileY + Constants.MotionTileQuarterSize, _quarterHeight); var alphaRow = tileY / Constants.MotionTileQuarterSize * _motionTileColumns;
            for (var tileX = 0; tileX < _quarterWidth; tileX += Constants.MotionTileQuarterSize)
            {
                var right = Math.Min(tileX + Constants.MotionTileQuarterSize, _quarterWidth); var motion = 0;
                for (var y = tileY; y < bottom; y++)
                {
                    var row = y * _quarterWidth;
                    // The 8-byte SAD needs a full tile row inside the plane; narrower edge tiles
                    // fall back to the loop.
                    if (_avx2 && right - tileX == Constants.MotionTileQuarterSize)
                    {
                        motion += QuarterMotion8(row + tileX);
                        continue;
                    }
                    for (var x = tileX; x < right; x++) { motion += Math.Abs(_quarterRaw[row + x] - _previousQuarterRaw[row + x]); }
                }
                // A full tile with total change 448 over 64 pixels has motion 7 and gets alpha
                // 0.55.
                _tileAlpha[alphaRow + tileX / Constants.MotionTileQuarterSize] = AlphaForMotion((double)motion / ((right - tileX) * (bottom - tileY)));
            }
        }
        DilateTileAlphas();
    }

    /// <summary>
    /// 3x3 max over the tile grid so tiles next to movement also respond fast; starting at
    /// StationaryAlpha lowers nothing, since AlphaForMotion never returns less.
    /// </summary>
    private void DilateTileAlphas()
    {
        var columns = _motionTileColumns;
        for (var rowIndex = 0; rowIndex < _motionTileRows; rowIndex++)
        {
            var firstRow = Math.Max(0, rowIndex - 1); var lastRow = Math.Min(_motionTileRows - 1, rowIndex + 1);
            for (var columnIndex = 0; columnIndex < columns; columnIndex++)
            {
                var firstColumn = Math.Max(0, columnIndex - 1); var lastColumn = Math.Min(columns - 1, columnIndex + 1);
                var alpha = Constants.StationaryAlpha;
                for (var sourceRow = firstRow; sourceRow <= lastRow; sourceRow++)
                {
                    for (var sourceColumn = firstColumn; sourceColumn <= lastColumn; sourceColumn++)
                    {
                        alpha = MathF.Max(alpha, _tileAlpha[sourceRow * columns + sourceColumn]);
                    }
                }
                _tileAlphaDilated[rowIndex * columns + columnIndex] = alpha;
            }
        }
    }

    [Conditional("DEBUG")]
    private void AssertAlphaPairsUniformPerHalfBlock()
    {
        for (var x = 0; x + 16 <= _width / 32 * 32; x += 16)
        {
            for (var i = x + 1; i < x + 16; i++)
            {
            }
        }
    }

    /// <summary>
    /// For each coordinate along one axis, finds the two tile centres around it and the weight
    /// between them; width 64 gives centres 15.5 and 47.5, so x = 31 gets weight (31 - 15.5) / 32 =
    /// 0.484.
    /// </summary>
    private static void InitializeAlphaCoordinates(int length, int tileCount, int[] left, int[] right, float[] fraction)
    {
        // A tile's centre is the middle of its covered pixels; the last tile is cut at length, so
        // its centre can sit nearer its start.
        float Centre(int index) => (index * Constants.MotionTileSize + Math.Min(index * Constants.MotionTileSize + Constants.MotionTileSize, length) - 1) * 0.5f;
        var first = 0;
        for (var x = 0; x < length; x++)
        {
            // Coordinates rise monotonically, so the left tile only moves forward and the whole
            // scan is linear.
            while (first + 1 < tileCount && x > Centre(first + 1)) { first++; }
            var second = Math.Min(first + 1, tileCount - 1); var firstCentre = Centre(first); var secondCentre = Centre(second);
            left[x] = first; right[x] = second;
            // Before the first centre the weight clamps to 0; past the last centre both tiles are
            // the same and the weight is 0.
            fraction[x] = second == first ? 0 : Math.Clamp((x - firstCentre) / (secondCentre - firstCentre), 0, 1);
        }
    }

    /// <summary>
    /// Portable path: fills _alphaRow with one interpolated alpha per column of row y.
    /// </summary>
    private void PrepareAlphaRow(int y)
    {
        PrepareAlphaTileRow(y);
        for (var x = 0; x < _width; x++) { _alphaRow[x] = InterpolatedAlpha(x); }
    }

    /// <summary>
    /// Must run before InterpolatedAlpha or CentrePair for row y, since both read _alphaTileRow.
    /// </summary>
    private void PrepareAlphaTileRow(int y)
    {
        var firstRow = _alphaTop[y] * _motionTileColumns; var secondRow = _alphaBottom[y] * _motionTileColumns; var fraction = _alphaFractionY[y];
        for (var column = 0; column < _motionTileColumns; column++)
        {
            var first = _tileAlphaDilated[firstRow + column];
            _alphaTileRow[column] = first + (_tileAlphaDilated[secondRow + column] - first) * fraction;
        }
    }

    private float InterpolatedAlpha(int x)
    {
        var left = _alphaTileRow[_alphaLeft[x]];
        return left + (_alphaTileRow[_alphaRight[x]] - left) * _alphaFractionX[x];
    }

    /// <summary>
    /// Portable separable max or min over a square of side 2 * radius + 1, with windows clipped at
    /// the edges; the vertical pass reads only scratch, so source and destination may match.
    /// </summary>
    private static void Morphology(byte[] source, byte[] scratch, byte[] destination, int width, int height, int radius, bool maximum)
    {
        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                var edge = maximum ? (byte)0 : (byte)255;
                for (var candidate = Math.Max(0, x - radius); candidate <= Math.Min(width - 1, x + radius); candidate++)
                {
                    var value = source[y * width + candidate];
                    edge = maximum ? Math.Max(edge, value) : Math.Min(edge, value);
                }
                scratch[y * width + x] = edge;
            }
        }
        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                var edge = maximum ? (byte)0 : (byte)255;
                for (var candidate = Math.Max(0, y - radius); candidate <= Math.Min(height - 1, y + radius); candidate++)
                {
                    var value = scratch[candidate * width + x];
                    edge = maximum ? Math.Max(edge, value) : Math.Min(edge, value);
                }
                destination[y * width + x] = edge;
            }
        }
    }

    /// <summary>
    /// Portable bilinear upscale of the closed quarter plane into _closed, using the tables built
    /// in the constructor.
    /// </summary>
    private void UpscaleClosed()
    {
        for (var y = 0; y < _height; y++)
        {
            var top = _topRow[y]; var bottom = _bottomRow[y]; var weightY = _fractionY[y];
            for (var x = 0; x < _width; x++)
            {
                var left = _left[x]; var right = _right[x]; var weightX = _fractionX[x];
                var topValue = _quarterClosed[top + left] * (1 - weightX) + _quarterClosed[top + right] * weightX;
                var bottomValue = _quarterClosed[bottom + left] * (1 - weightX) + _quarterClosed[bottom + right] * weightX;
                _closed[y * _width + x] = topValue * (1 - weightY) + bottomValue * weightY;
            }
        }
    }

    /// <summary>
    /// First frame copies the estimate; later frames blend it into _smoothed with per-pixel alphas,
    /// or with the still alpha when reuse is set.
    /// </summary>
    private void SmoothClosed(bool reuse = false)
    {
        if (!_hasHistory) { _closed.CopyTo(_smoothed, 0); return; }
        var floor = new Vector<float>(Constants.UnderflowFloor);
        for (var y = 0; y < _height; y++)
        {
            var row = y * _width; var end = row + _width;
            if (!reuse) { PrepareAlphaRow(y); }
            var x = row;
            for (; x <= end - Vector<float>.Count; x += Vector<float>.Count)
            {
                // x indexes the whole plane, so alphas from the row buffer are read at x - row.
                var alpha = reuse ? new Vector<float>(Constants.StationaryAlpha) : new Vector<float>(_alphaRow, x - row); var inverse = new Vector<float>(1f) - alpha;
                var value = new Vector<float>(_closed, x) * alpha + new Vector<float>(_smoothed, x) * inverse;
                Vector.ConditionalSelect(Vector.LessThan(value, floor), Vector<float>.Zero, value).CopyTo(_smoothed, x);
            }
            for (; x < end; x++)
            {
                var tileAlpha = reuse ? Constants.StationaryAlpha : _alphaRow[x - row]; var value = tileAlpha * _closed[x] + (1 - tileAlpha) * _smoothed[x]; _smoothed[x] = value < Constants.UnderflowFloor ? 0 : value;
            }
        }
    }

    /// <summary>
    /// Re-feathers without new input: hands the last Process input back through raw, blends the
    /// last upscaled estimate into _smoothed once more with the still alpha and reports motion 0.
    /// </summary>
    internal MaskStatistics ReusePrevious(Span<byte> raw, Span<byte> final)
    {
        CheckLength(raw.Length); CheckLength(final.Length);
        if (!_hasHistory) { throw new InvalidOperationException("No previous inference mask is available."); }
        _previousRaw.CopyTo(raw);
        var start = Stopwatch.GetTimestamp();
        // The estimate comes from _rowH or _closed, which only Process rewrites, so repeated calls
        // move _smoothed further toward the same estimate.
        if (_avx2) { UpscaleSmoothAndDetect(false, true); } else { SmoothClosed(true); }
        return new MaskStatistics(TimedFeather(final, start), 0);
    }

    /// <summary>
    /// Runs preparation then feathering, returning foreground share and mean motion; the history
    /// fields are updated before feathering.
    /// </summary>
    internal MaskStatistics Process(ReadOnlySpan<byte> raw, Span<byte> final)
    {
        CheckLength(raw.Length);
        CheckLength(final.Length);
        var preparationStart = Stopwatch.GetTimestamp();
        double motion;
        if (_avx2)
        {
            motion = PrepareAvx2(raw);
        }
        else
        {
            Downsample(raw);
            motion = _hasHistory ? MotionScore() : 0;
            if (_hasHistory) { UpdateLocalAlphas(); }
            // Same closing as the AVX2 path, with radius 2 giving the 5x5 window.
            Morphology(_quarterRaw, _quarterScratch, _quarterClosed, _quarterWidth, _quarterHeight, 2, true);
            Morphology(_quarterClosed, _quarterScratch, _quarterClosed, _quarterWidth, _quarterHeight, 2, false);

            UpscaleClosed();
            SmoothClosed();
            raw.CopyTo(_previousRaw);
            _quarterRaw.CopyTo(_previousQuarterRaw, 0);
            _hasHistory = true;
        }
        var foreground = TimedFeather(final, preparationStart);
        return new MaskStatistics(foreground, motion);
    }

    /// <summary>
    /// Runs the path's feather step and records timings; LastPrepareTicks spans from started to the
    /// start of feathering.
    /// </summary>
    private double TimedFeather(Span<byte> final, long started)
    {
        var featherStart = Stopwatch.GetTimestamp();
        var foreground = _avx2 ? FeatherAvx2(final) : Feather(final);
        LastFeatherTicks = Stopwatch.GetTimestamp() - featherStart; LastPrepareTicks = featherStart - started;
        // Counts rows flagged by the feather step, which a band-free frame clears on the portable
        // path.
        var band = 0; foreach (var row in _rowHasBand) { band += row ? 1 : 0; }
        LastBandRows = band;
        return foreground;
    }

    /// <summary>
    /// Piecewise linear map from motion to blend weight: at or below 2 gives 0.25, at or above 12
    /// gives 0.85, and 7 gives 0.25 + 0.5 * 0.6 = 0.55.
    /// </summary>
    internal static float AlphaForMotion(double motion)
    {
        if (motion <= Constants.StationaryMotion)
        {
            return Constants.StationaryAlpha;
        }
        if (motion >= Constants.MovingMotion)
        {
            return Constants.MovingAlpha;
        }
        return (float)(Constants.StationaryAlpha + ((motion - Constants.StationaryMotion) / (Constants.MovingMotion - Constants.StationaryMotion)) * (Constants.MovingAlpha - Constants.StationaryAlpha));
    }

    /// <summary>
    /// Portable feathering: marks band pixels, dilates them, blurs band pixels horizontally then
    /// vertically, and writes rounded bytes while counting foreground.
    /// </summary>
    private double Feather(Span<byte> final)
    {
        var anyBand = false;
        for (var pixel = 0; pixel < _smoothed.Length; pixel++)
        {
            _band[pixel] = _smoothed[pixel] >= Constants.EdgeMinimum && _smoothed[pixel] <= Constants.EdgeMaximum ? (byte)1 : (byte)0;
            anyBand |= _band[pixel] != 0;
        }
        // With no band pixel anywhere the blur is skipped and _rowHasBand cleared so LastBandRows
        // reports 0.
        if (!anyBand)
        {
            Array.Clear(_rowHasBand);
            var foregroundPixelCount = 0;
            for (var index = 0; index < final.Length; index++)
            {
                final[index] = (byte)Math.Clamp((int)MathF.Round(_smoothed[index]), 0, 255);
                foregroundPixelCount += final[index] > Constants.CoverageThreshold ? 1 : 0;
            }
            return (double)foregroundPixelCount / final.Length;
        }
        ExpandBand();
        for (var y = 0; y < _height; y++)
        {
            var row = y * _width;
            if (!_rowHasBand[y])
            {
                // Rows without band pixels are copied, so every row of _blurHorizontal is valid
                // for the vertical pass.
                _smoothed.AsSpan(row, _width).CopyTo(_blurHorizontal.AsSpan(row, _width));
                continue;
            }
            for (var x = 0; x < _width; x++)
            {
                var index = row + x;
                if (_band[index] == 0)
                {
                    _blurHorizontal[index] = _smoothed[index];
                    continue;
                }
                var value = 0f;
                // Interior columns skip clamping; the first and last 5 columns repeat the edge
                // pixel.
                if (x >= Constants.FeatherRadius && x < _width - Constants.FeatherRadius)
                {
                    for (var offset = -Constants.FeatherRadius; offset <= Constants.FeatherRadius; offset++) { value += _smoothed[index + offset] * _kernel[offset + Constants.FeatherRadius]; }
                }
                else
                {
                    for (var offset = -Constants.FeatherRadius; offset <= Constants.FeatherRadius; offset++) { value += _smoothed[row + Math.Clamp(x + offset, 0, _width - 1)] * _kernel[offset + Constants.FeatherRadius]; }
                }
                _blurHorizontal[index] = value;
            }
        }
        var foreground = 0;
        for (var y = 0; y < _height; y++)
        {
            var row = y * _width;
            var indexBase = y * _kernel.Length;
            for (var x = 0; x < _width; x++)
            {
                var index = row + x;
                var value = _smoothed[index];
                if (_band[index] != 0)
                {
                    value = 0;
                    for (var offset = -Constants.FeatherRadius; offset <= Constants.FeatherRadius; offset++)
                    {
                        // _featherRows supplies clamped row offsets, so rows near the top and
                        // bottom repeat the edge row.
                        value += _blurHorizontal[_featherRows[indexBase + offset + Constants.FeatherRadius] + x] * _kernel[offset + Constants.FeatherRadius];
                    }
                }
                final[index] = (byte)Math.Clamp((int)MathF.Round(value), 0, 255);
                foreground += final[index] > Constants.CoverageThreshold ? 1 : 0;
            }
        }
        return (double)foreground / final.Length;
    }

    /// <summary>
    /// Dilates _band by 6 pixels with running counts: a sliding 13-column window per row into
    /// _bandScratch, then a sliding 13-row window per column back into _band.
    /// </summary>
    private void ExpandBand()
    {
        const int radius = Constants.FeatherBand;
        for (var y = 0; y < _height; y++)
        {
            var row = y * _width; var count = 0;
            // Seeds the count with the window for x = 0, columns 0..6, or fewer when the row is
            // narrow.
            for (var offset = 0; offset <= Math.Min(radius, _width - 1); offset++) { count += _band[row + offset]; }
            for (var x = 0; x < _width; x++)
            {
                _bandScratch[row + x] = (byte)(count > 0 ? 1 : 0);
                // After writing x, drop column x - 6 and add column x + 7 so the count covers x +
                // 1.
                if (x - radius >= 0) { count -= _band[row + x - radius]; }
                if (x + radius + 1 < _width) { count += _band[row + x + radius + 1]; }
            }
        }
        Array.Clear(_verticalOccupancy);
        // Seeds each column's count with rows 0..6, the window for y = 0.
        for (var offset = 0; offset <= Math.Min(radius, _height - 1); offset++)
        {
            var row = offset * _width;
            for (var x = 0; x < _width; x++) { _verticalOccupancy[x] += _bandScratch[row + x]; }
        }
        for (var y = 0; y < _height; y++)
        {
            // These offsets may point outside the plane; they are used only when the guards below
            // say the row exists.
            var row = y * _width; var leaving = (y - radius) * _width; var entering = (y + radius + 1) * _width;
            var rowHasBand = false;
            for (var x = 0; x < _width; x++)
            {
                var count = _verticalOccupancy[x];
                _band[row + x] = (byte)(count > 0 ? 1 : 0);
                rowHasBand |= count > 0;
                if (y - radius >= 0) { count -= _bandScratch[leaving + x]; }
                if (y + radius + 1 < _height) { count += _bandScratch[entering + x]; }
                _verticalOccupancy[x] = count;
            }
            _rowHasBand[y] = rowHasBand;
        }
    }
}
