namespace Zenrizo.Core.Diagnostics;

/// <summary>Nearest-rank percentiles of retained samples; <c>default</c> is empty.</summary>
internal readonly record struct LatencyPercentiles(
    long Count,
    double P50Milliseconds,
    double P95Milliseconds);
