namespace Zenrizo.Core.Settings;

/// <summary>Where segmentation inference runs.</summary>
internal enum InferencePreference
{
    /// <summary>DirectML when available, otherwise the CPU.</summary>
    Automatic,

    Cpu,

    DirectML,
}
