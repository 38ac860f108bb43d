using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Composition;

/// <summary>Immutable settings of one processing step.</summary>
internal sealed record CompositionSettings
{
    public InferenceTier Tier { get; init; } = InferenceTier.Quality;

    public bool OutputMirror { get; init; }

    /// <summary>Blur strength, 0 to 100.</summary>
    public int BlurStrength { get; init; }
}
