namespace Zenrizo.Core.Pipeline;

/// <summary>Places pipeline threads on processors and reports where they run.</summary>
internal interface IThreadPlacement
{
    ThreadPlacementStatus ApplyToCurrentThread();

    ProcessorSample SampleCurrentProcessor();
}
