using Zenrizo.Core.Frames;
using SkiaSharp;

namespace Zenrizo.Core.Composition;

/// <summary>Exposes BGRA or alpha-only pixels as a Skia pixmap without copying them.</summary>
internal sealed class PixelBufferView : IDisposable
{
    /// <summary>
    /// Allocates a tightly packed buffer, one byte per pixel for Alpha8 and four otherwise; the
    /// view owns it and releases it on Dispose.
    /// </summary>
    internal PixelBufferView(int width, int height, SKColorType colourType = SKColorType.Bgra8888)
        : this(new PixelBuffer(checked(width * (colourType == SKColorType.Alpha8 ? 1 : 4)), height), width, height, colourType)
    {
        ownsPixels = true;
    }

    internal PixelBufferView(PixelBuffer pixels, int width, int height, SKColorType colourType = SKColorType.Bgra8888)
    {
        // Create the view over pixels the caller leased for it. The caller remains the single owner.
        var bytesPerPixel = colourType == SKColorType.Alpha8 ? 1 : 4;
        var stride = checked(width * bytesPerPixel);
        // Checked before the handle is used, so a disposed buffer fails here and not inside Skia.
        ObjectDisposedException.ThrowIf(pixels.Handle.IsClosed, pixels);
        // The pixmap reads with this stride, so storage of any other geometry would be read
        // wrongly.
        if (pixels.Stride != stride || pixels.Height != height)
        {
            throw new ArgumentException("Pixmap storage geometry differs.");
        }

        Pixels = pixels;
        var acquired = false;
        try
        {
            // The reference is held only while the pointer is read; the pixmap keeps the raw
            // address afterwards, so Pixels must outlive this view.
            Pixels.Handle.DangerousAddRef(ref acquired);
            Pixmap = new SKPixmap(new SKImageInfo(width, height, colourType,
                colourType == SKColorType.Alpha8 ? SKAlphaType.Premul : SKAlphaType.Opaque),
                Pixels.Handle.DangerousGetHandle(), stride);
        }
        finally
        {
            if (acquired) Pixels.Handle.DangerousRelease();
        }
    }

    private readonly bool ownsPixels;

    internal PixelBuffer Pixels { get; }
    internal SKPixmap Pixmap { get; }

    public void Dispose()
    {
        Pixmap.Dispose();
        if (ownsPixels) Pixels.Handle.Dispose();
        // Keeps the buffer reachable until the pixmap that points into it has been disposed.
        GC.KeepAlive(Pixels);
    }
}
