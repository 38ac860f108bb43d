namespace Zenrizo.Core.Composition;

/// <summary>Where composition runs; <c>default</c> means not yet initialized.</summary>
internal readonly record struct CompositionExecution(
    CompositionEngine Engine,
    string? Adapter,
    CompositionFallback Fallback,
    int? DeviceIndex,
    long? AdapterLuid)
{
    internal bool Initialized => Engine != CompositionEngine.None;
}
