using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Frames;

/// <summary>
/// A pooled mask frame with two width × height byte buffers, raw and final, plus statistics that
/// can be set after construction.
/// </summary>
internal sealed class PersonMask : PooledFrame<PersonMask>
{
    internal PersonMask(int width, int height)
    {
        Width = width;
        Height = height;
        // PixelBuffer takes a stride, so passing width here gives one byte per pixel.
        Raw = new PixelBuffer(width, height);
        Final = new PixelBuffer(width, height);
    }
    internal int Width { get; }
    internal int Height { get; }
    internal PixelBuffer Raw { get; }
    internal PixelBuffer Final { get; }
    internal MaskStatistics Statistics { get; set; }
}
