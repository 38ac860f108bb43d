using System.Runtime.InteropServices;
using Zenrizo.Core.Frames;
using SkiaSharp;

namespace Zenrizo.Core.Composition;

/// <summary>
/// Resamples top-down BGRA of one fixed source size to an output profile. NearestNeighbour picks
/// one source pixel per output pixel from precomputed positions; Fit and Fill are drawn through
/// <see cref="ScalingRules.Render"/>, so uncovered output shows the neutral dark fill.
/// </summary>
internal sealed class FrameScaler : IDisposable
{
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    private readonly OutputProfile output;
    private readonly SKImageInfo sourceInfo;
    private readonly SKImageInfo outputInfo;
    /// <summary>Source column for each output column, and source row for each output row.</summary>
    private readonly int[] columns;
    private readonly int[] rows;
    private bool disposed;

    internal FrameScaler(int sourceWidth, int sourceHeight, OutputProfile output)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sourceWidth);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(sourceHeight);
        ArgumentNullException.ThrowIfNull(output);
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        this.output = output;
        // Alpha is ignored on both sides: camera and decoder buffers may carry any alpha byte.
        sourceInfo = new SKImageInfo(sourceWidth, sourceHeight, SKColorType.Bgra8888, SKAlphaType.Opaque);
        outputInfo = new SKImageInfo(output.Width, output.Height, SKColorType.Bgra8888, SKAlphaType.Opaque);
        var geometry = ScalingRules.Calculate(sourceWidth, sourceHeight, output.Width, output.Height,
            ScalingMode.NearestNeighbour);
        columns = Positions(output.Width, geometry.Source.Left, geometry.Source.Width, geometry.Destination.Width, sourceWidth);
        rows = Positions(output.Height, geometry.Source.Top, geometry.Source.Height, geometry.Destination.Height, sourceHeight);
    }

    /// <summary>Scales <paramref name="source"/> into <paramref name="destination"/>, overwriting every output pixel.</summary>
    internal void Scale(ReadOnlySpan<byte> source, Span<byte> destination, ScalingMode mode)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        if (source.Length < sourceInfo.BytesSize || destination.Length < output.ByteLength)
            throw new ArgumentException("Pixel buffers are smaller than the scaler's dimensions.");
        if (mode == ScalingMode.NearestNeighbour)
        {
            var from = MemoryMarshal.Cast<byte, uint>(source);
            var to = MemoryMarshal.Cast<byte, uint>(destination);
            for (var y = 0; y < rows.Length; y++)
            {
                var sourceRow = from.Slice(rows[y] * sourceWidth, sourceWidth);
                var outputRow = to.Slice(y * output.Width, output.Width);
                for (var x = 0; x < columns.Length; x++)
                    outputRow[x] = sourceRow[columns[x]];
            }
            return;
        }

        unsafe
        {
            fixed (byte* sourcePixels = source)
            fixed (byte* outputPixels = destination)
            {
                // Both wrap the caller's memory for this call only; nothing outlives the fixed block.
                using var bitmap = new SKBitmap();
                if (!bitmap.InstallPixels(sourceInfo, (nint)sourcePixels, sourceInfo.RowBytes))
                    throw new InvalidOperationException("The source pixels could not be wrapped.");
                using var surface = SKSurface.Create(outputInfo, (nint)outputPixels, output.Stride)
                    ?? throw new InvalidOperationException("The output pixels could not be wrapped.");
                ScalingRules.Render(surface.Canvas, bitmap, output.Width, output.Height, mode);
                surface.Flush();
            }
        }
    }

    /// <summary>Scales one background frame into another of the output profile.</summary>
    internal void Scale(BackgroundFrame source, BackgroundFrame destination, ScalingMode mode)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(destination);
        if (source.Pixels is null || destination.Pixels is null)
            throw new ArgumentException("The blur placeholder has no pixels to scale.");
        Scale(source.Pixels.Span, destination.Pixels.Span, mode);
    }

    public void Dispose() => disposed = true;

    /// <summary>Maps each output pixel centre back to the source and clamps it into range.</summary>
    private static int[] Positions(int count, float sourceStart, float sourceLength, float outputLength, int limit)
    {
        var positions = new int[count];
        for (var index = 0; index < count; index++)
            positions[index] = Math.Clamp((int)(sourceStart + (index + 0.5f) * sourceLength / outputLength), 0, limit - 1);
        return positions;
    }
}
