using System.Collections.Generic;

namespace Zenrizo.Windows.Segmentation;

/// <summary>The value-only description of one graphics adapter: ordinal index, display description,
/// vendor and device ids, dedicated video memory bytes, the software-adapter flag, and the
/// 64-bit adapter identity (AdapterLuid; 0 when unknown).</summary>
internal sealed record GraphicsAdapter(
    int Index,
    string Description,
    uint VendorId,
    uint DeviceId,
    ulong DedicatedVideoMemory,
    bool Software,
    long AdapterLuid = 0);

/// <summary>The result of resolving the high-performance adapter preference: the chosen
/// adapter index, its AdapterLuid identity, the outcome, the adapter list it was
/// resolved from, and the failure description.</summary>
internal sealed record HighPerformanceResolution(
    int Index,
    long AdapterLuid,
    string Outcome,
    IReadOnlyList<GraphicsAdapter> Preference,
    string Failure);
