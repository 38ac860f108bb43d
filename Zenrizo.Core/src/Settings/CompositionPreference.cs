namespace Zenrizo.Core.Settings;

/// <summary>Where frames are composited.</summary>
internal enum CompositionPreference
{
    /// <summary>Direct3D 12 when available, otherwise the CPU.</summary>
    Automatic,

    Cpu,

    Direct3D12,
}
