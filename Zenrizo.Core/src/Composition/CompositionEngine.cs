namespace Zenrizo.Core.Composition;

internal enum CompositionEngine
{
    /// <summary>The value of a compositor that has not composed yet.</summary>
    None,
    Cpu,
    Direct3D12
}
