/*
 * Holds one capture tuple; as a record, equality compares width, height, rate and subtype, with
 * the subtype compared case-sensitively, and a GCD-normalized rate makes 60/2 equal 30/1.
 */
namespace Zenrizo.Core.Frames;

/// <summary>
/// One advertised camera capture tuple: dimensions, exact frame rate, and pixel subtype.
/// </summary>
internal sealed record ColorCaptureMode
{
    internal ColorCaptureMode(int width, int height, FrameRate rate, string subtype)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(width);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(height);
        ArgumentNullException.ThrowIfNull(rate);
        ArgumentException.ThrowIfNullOrWhiteSpace(subtype);
        Width = width;
        Height = height;
        Rate = rate;
        Subtype = subtype;
    }

    internal int Width { get; }

    internal int Height { get; }

    internal FrameRate Rate { get; }

    internal string Subtype { get; }

    /// <summary>
    /// Rate 30000/1001 shows as 29.97, using the current culture's decimal separator.
    /// </summary>
    public override string ToString() =>
        $"{Width} × {Height} · {Rate.ToDisplayString()} FPS · {Subtype}";
}
