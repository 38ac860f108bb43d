namespace Zenrizo.Core.Frames;

/// <summary>
/// Pixel layout shared by capture, composition, and output. The layout is this
/// application's invariant — never borrowed from any platform API.
/// </summary>
internal enum FrameFormat
{
    /// <summary>Four bytes per pixel, blue/green/red/alpha, row 0 at the top.</summary>
    Bgra32TopDown = 0,
}

internal static class FrameFormatExtensions
{
    /// <summary>Bytes per pixel for <paramref name="format"/>; never negotiated from device metadata.</summary>
    internal static int BytesPerPixel(this FrameFormat format) => format switch
    {
        FrameFormat.Bgra32TopDown => 4,
        _ => throw new ArgumentOutOfRangeException(nameof(format)),
    };
}
