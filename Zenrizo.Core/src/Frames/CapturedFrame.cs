namespace Zenrizo.Core.Frames;

/// <summary>
/// Pooled raw-camera-frame lease, capture path only; never reused for composition. Its buffer
/// holds the capture as top-down BGRA32.
/// </summary>
internal sealed class CapturedFrame : PooledFrame<CapturedFrame>
{
    internal string DeviceId { get; set; } = string.Empty;

    /// <summary>
    /// Stride is exactly <c>width × 4</c>: capture frames carry no padding.
    /// </summary>
    internal CapturedFrame(int width, int height)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(width);
        Width = width;
        // Multiplying by four bytes per pixel throws on overflow for very wide frames. Height is
        // validated by PixelBuffer, not here.
        Pixels = new PixelBuffer(
            checked(width * FrameFormatExtensions.BytesPerPixel(FrameFormat.Bgra32TopDown)),
            height);
    }

    internal int Width { get; }
    internal int Height => Pixels.Height;
    internal int Stride => Pixels.Stride;
    internal FrameFormat Format => FrameFormat.Bgra32TopDown;
    internal PixelBuffer Pixels { get; }

    internal long CaptureTimestamp { get; set; }
    internal long SequenceNumber { get; set; }
}
