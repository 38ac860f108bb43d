using System.Globalization;

namespace Zenrizo.Core.Frames;

/// <summary>
/// Exact frame-per-second rational, the Media Foundation <c>Numerator</c> ×
/// <c>Denominator</c> convention (e.g. 30, 60, 30000/1001). Normalized on construction
/// by GCD so equality and ranking are canonical. Pure value math; no platform type.
/// </summary>
internal sealed record FrameRate : IComparable<FrameRate>
{
    internal FrameRate(int numerator, int denominator = 1)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(numerator);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(denominator);

        // Both inputs are positive, so the GCD is at least 1. For example, 60000/2002 reduces to
        // 30000/1001.
        var gcd = Gcd(numerator, denominator);
        Numerator = numerator / gcd;
        Denominator = denominator / gcd;
    }

    internal int Numerator { get; }

    internal int Denominator { get; }

    public int CompareTo(FrameRate? other) =>
        other is null
            ? 1
            : ((long)Numerator * other.Denominator).CompareTo((long)other.Numerator * Denominator);

    public override string ToString() => $"{Numerator}/{Denominator}";

    /// <summary>Operator-facing label ("29.97", 30) for diagnostics only; never profile identity.</summary>
    internal string ToDisplayString() =>
        Denominator == 1
            ? Numerator.ToString(CultureInfo.CurrentCulture)
            : ((double)Numerator / Denominator).ToString("0.##", CultureInfo.CurrentCulture);

    private static int Gcd(int a, int b)
    {
        while (b != 0)
        {
            (a, b) = (b, a % b);
        }

        return a;
    }
}
