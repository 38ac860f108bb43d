/*
 * Describes an output stream as a top-down BGRA frame of a given size and frame rate, and works
 * out stride and byte length once at construction. Two shared presets cover 720p and 1080p at
 * 30/1.
 */
namespace Zenrizo.Core.Frames;

internal sealed record OutputProfile
{
    internal static OutputProfile Profile720p30 { get; } = new(1280, 720, 30, 1);
    internal static OutputProfile Profile1080p30 { get; } = new(1920, 1080, 30, 1);
    /// <summary>
    /// Builds the FrameRate from a numerator and denominator. With none given, the rate is 30/1.
    /// </summary>
    internal OutputProfile(int width, int height, int fpsNumerator = 30, int fpsDenominator = 1)
        : this(width, height, new FrameRate(fpsNumerator, fpsDenominator))
    {
    }

    internal OutputProfile(int width, int height, FrameRate rate)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(width);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(height);
        ArgumentNullException.ThrowIfNull(rate);
        Width = width;
        Height = height;
        Rate = rate;
        // Copied out of Rate so that Name can format the rate without going through FrameRate.
        FpsNumerator = rate.Numerator;
        FpsDenominator = rate.Denominator;
        // Checked multiplication, so an oversized width throws OverflowException.
        // TryCreateOutputProfile turns that into a GeometryOverflow rejection.
        Stride = checked(width * FrameFormat.Bgra32TopDown.BytesPerPixel());
        ByteLength = checked(Stride * height);
        // Array.MaxLength is below int.MaxValue, so a length that fits in an int can still be too
        // large for a managed array.
        if (ByteLength > Array.MaxLength)
        {
            throw new OverflowException("Frame payload exceeds the managed array length range.");
        }
    }

    internal int Width { get; }
    internal int Height { get; }
    internal int FpsNumerator { get; }
    internal int FpsDenominator { get; }
    internal FrameRate Rate { get; }
    internal int Stride { get; }
    internal int ByteLength { get; }
    /// <summary>
    /// Uses record equality, so an equal profile built elsewhere also gets the preset name,
    /// provided its Rate compares equal too.
    /// </summary>
    internal string Name => this switch
    {
        _ when this == Profile720p30 => nameof(Profile720p30),
        _ when this == Profile1080p30 => nameof(Profile1080p30),
        _ => $"{Width}x{Height}@{FpsNumerator}/{FpsDenominator}",
    };

    public override string ToString() => $"{Width} × {Height} · {Rate.ToDisplayString()} FPS";
}
