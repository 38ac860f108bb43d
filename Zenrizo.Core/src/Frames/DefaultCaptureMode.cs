namespace Zenrizo.Core.Frames;

/// <summary>
/// Deterministic client-default selection over one device's advertised capture tuples.
/// Selection never consumes frames so availability reflects the currently advertised list.
/// Modes within 720p win first; among them, modes reaching 30 FPS precede slower ones.
/// </summary>
internal static class DefaultCaptureMode
{
    internal const int TargetWidth = 1280;
    internal const int TargetHeight = 720;
    internal static FrameRate TargetRate { get; } = new(30);
    /// <summary>
    /// Thirty is compared against 30000/1001, so 29.97 FPS cameras count as reaching the target.
    /// </summary>
    private static readonly FrameRate NominalThirty = new(30000, 1001);

    internal static IReadOnlyList<ColorCaptureMode> Rank(IEnumerable<ColorCaptureMode> modes)
    {
        ArgumentNullException.ThrowIfNull(modes);
        // Record equality merges exact duplicate tuples, keeping the first occurrence.
        ColorCaptureMode[] deduplicated = [.. modes.Distinct()];
        if (deduplicated.Length == 0)
            return [];

        // At or below the 720p budget when such modes exist; both dimensions bounded.
        ColorCaptureMode[] atTarget = [.. deduplicated.Where(FitsTarget)];
        IEnumerable<ColorCaptureMode> targeted;
        if (atTarget.Length > 0)
        {
            targeted = atTarget;
        }
        else
        {
            // When nothing fits 720p, only the smallest-area modes form the preferred group.
            long smallest = deduplicated.Min(Pixels);
            targeted = deduplicated.Where(mode => Pixels(mode) == smallest);
        }

        // Best-first total order: modes reaching the 30 FPS target come first, then the
        // fastest of the slower ones; the remaining modes follow, smallest first.
        List<ColorCaptureMode> ranked = [.. Order(targeted)];
        // Except relies on record equality; the preferred modes were already deduplicated, so
        // nothing is dropped twice.
        List<ColorCaptureMode> remaining = [.. deduplicated.Except(ranked)];
        // The final OrderBy is stable, so modes with equal area keep the rate and subtype order
        // from Order.
        ranked.AddRange(Order(remaining).OrderBy(Pixels));
        return ranked;
    }

    internal static ColorCaptureMode? Select(IEnumerable<ColorCaptureMode> modes) =>
        Rank(modes).FirstOrDefault();

    /// <returns>Profile at the mode's nominal rate capped at 30 (proven no-upsampling).</returns>
    internal static OutputProfile OutputFor(ColorCaptureMode capture)
    {
        ArgumentNullException.ThrowIfNull(capture);
        // Faster modes are capped at exactly 30/1, while 29.97 keeps its own rate.
        FrameRate rate = capture.Rate.CompareTo(TargetRate) > 0
            ? TargetRate
            : capture.Rate;
        return new OutputProfile(capture.Width, capture.Height, rate);
    }

    internal static int ConversionCost(string subtype)
    {
        // Lower cost means a cheaper conversion to BGRA; unknown subtypes rank last, and matching
        // ignores case.
        return subtype.ToUpperInvariant() switch
        {
            "BGRA8" or "ARGB32" or "RGB32" => 0,
            "NV12" => 1,
            "YUY2" => 2,
            _ => 3,
        };
    }

    internal static bool FitsTarget(ColorCaptureMode mode) =>
        mode.Width <= TargetWidth && mode.Height <= TargetHeight;

    /// <summary>
    /// The cast to long avoids int overflow for large dimensions.
    /// </summary>
    private static long Pixels(ColorCaptureMode mode) => mode.Width * (long)mode.Height;

    /// <summary>Whether <paramref name="mode"/> reaches the nominal 30 FPS target rate.</summary>
    internal static bool ReachesTarget(ColorCaptureMode mode) =>
        mode.Rate.CompareTo(NominalThirty) >= 0;

    private static IOrderedEnumerable<ColorCaptureMode> Order(IEnumerable<ColorCaptureMode> modes) =>
        modes.OrderByDescending(ReachesTarget)
            .ThenByDescending(mode => ReachesTarget(mode) ? 0 : (double)mode.Rate.Numerator / mode.Rate.Denominator)
            .ThenByDescending(Pixels)
            .ThenBy(mode => ConversionCost(mode.Subtype))
            .ThenBy(mode => mode.Rate)
            .ThenByDescending(mode => mode.Width);
}
