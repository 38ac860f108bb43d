namespace Zenrizo.Core.Composition;

/// <summary>Why composition runs on the CPU instead of the GPU, if it does.</summary>
internal enum CompositionFallback
{
    None,
    DeviceUnavailable,
    RenderingFailed
}
