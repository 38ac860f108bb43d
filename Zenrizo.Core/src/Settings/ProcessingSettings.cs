using Zenrizo.Core.Segmentation;

namespace Zenrizo.Core.Settings;

/// <summary>
/// Processing section: where inference and composition run, and the inference quality.
/// </summary>
internal sealed record class ProcessingSettings
{
    public InferencePreference Inference { get; set; }

    public InferenceTier QualityMode { get; set; } = InferenceTier.Quality;

    public CompositionPreference Composition { get; set; }

    /// <summary>
    /// Null selects the adapter automatically.
    /// </summary>
    public int? AdapterIndex { get; set; }
}
