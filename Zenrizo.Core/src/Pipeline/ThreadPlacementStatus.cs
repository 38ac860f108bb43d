/*
 * Value types that report how a thread placement attempt turned out and which processor a thread
 * was sampled on, plus a placement that does nothing.
 */
using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Core.Pipeline;

internal readonly record struct ThreadPlacementStatus(
    ThreadPlacementOutcome Outcome,
    int SelectedCpuSets = 0,
    int TotalCpuSets = 0)
{
    /// <summary>
    /// Only the PerformanceCores outcome shows its counts, for example PerformanceCores(4/12); any
    /// other outcome prints just its name.
    /// </summary>
    public override string ToString() =>
        Outcome is ThreadPlacementOutcome.PerformanceCores
            ? $"{Outcome}({SelectedCpuSets}/{TotalCpuSets})"
            : Outcome.ToString();
}

internal readonly record struct ProcessorSample(int Index, ProcessorKind Kind)
{
    /// <summary>
    /// An index of -1 with the Unknown kind marks a missing sample.
    /// </summary>
    internal static ProcessorSample Unavailable => new(-1, ProcessorKind.Unknown);
}

internal sealed class NoThreadPlacement : IThreadPlacement
{
    private NoThreadPlacement()
    {
    }

    internal static NoThreadPlacement Instance { get; } = new();

    public ThreadPlacementStatus ApplyToCurrentThread() =>
        new(ThreadPlacementOutcome.NotRequested);

    public ProcessorSample SampleCurrentProcessor() =>
        ProcessorSample.Unavailable;
}
