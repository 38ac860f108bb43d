namespace Zenrizo.Core.Diagnostics;

/// <summary>Whether frames were seen arriving at a consumer during a benchmark.</summary>
internal enum BenchmarkDeliveryEvidence
{
    NotMeasured,
    Delivered,
    NotDelivered
}
