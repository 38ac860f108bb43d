/*
 * Validates one device's advertised capture tuples and freezes them into a read-only catalog,
 * rejecting a blank device id, a null sequence, more than 1024 tuples or any null tuple.
 */
using System.Collections.ObjectModel;

namespace Zenrizo.Core.Frames;

/// <summary>Complete catalog of one device's advertised capture tuples.</summary>
internal sealed class CameraModeCatalog
{
    internal const int MaximumCaptureEntries = 1024;

    internal CameraModeCatalog(
        string deviceId,
        IEnumerable<ColorCaptureMode> modes)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(deviceId);
        ArgumentNullException.ThrowIfNull(modes);
        DeviceId = deviceId;
        // Taking one item past the limit finds an oversized or endless sequence without reading it
        // all; 2000 advertised modes stop at 1025 and throw.
        ColorCaptureMode[] captured = modes.Take(
            MaximumCaptureEntries + 1).ToArray();
        if (captured.Length > MaximumCaptureEntries)
        {
            throw new ArgumentException(
                $"Camera capability metadata exceeds the{MaximumCaptureEntries}-tuple resource limit; no complete catalog is available.",
                nameof(modes));
        }
        if (Array.Exists(captured, static mode => mode is null))
            throw new ArgumentException(
                "Advertised tuples cannot be null.",
                nameof(modes));
        // The array is wrapped read-only and kept in advertised order, duplicates included.
        Modes = Array.AsReadOnly(captured);
    }

    internal string DeviceId { get; }
    internal ReadOnlyCollection<ColorCaptureMode> Modes { get; }
}
