namespace Zenrizo.Core.Pipeline;

/// <summary>Values 0 to 2 index per-kind counters.</summary>
internal enum ProcessorKind : byte
{
    Performance = 0,
    Efficiency = 1,
    Unknown = 2
}
