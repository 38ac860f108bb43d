namespace Zenrizo.Core.Segmentation;

/// <summary>The adapter inference runs on; <c>default</c> means the CPU or not known.</summary>
internal readonly record struct InferenceDevice(int? DeviceIndex, string? Adapter, long? AdapterLuid);
