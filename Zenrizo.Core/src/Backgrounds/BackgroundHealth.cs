namespace Zenrizo.Core.Backgrounds;

/// <summary>
/// UnavailableSinceTimestamp stays zero unless an unavailable moment is recorded.
/// </summary>
internal readonly record struct BackgroundHealth(
    BackgroundHealthKind Kind,
    long UnavailableSinceTimestamp = 0)
{
    /// <summary>The healthy baseline before the first report.</summary>
    internal static BackgroundHealth Normal { get; } = new(BackgroundHealthKind.Healthy);
}
