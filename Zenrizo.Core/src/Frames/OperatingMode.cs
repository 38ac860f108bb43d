/*
 * Pairs one camera's advertised capture tuple with an output profile. Instances can only be made
 * through TryCreate. It requires a non-empty catalog, an exact match for the capture tuple, the
 * same geometry, and an output rate no higher than the capture rate. Checks run in that order, and
 * the first one that fails gives the rejection code.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zenrizo.Core.Frames;

internal sealed record OperatingMode
{
    private OperatingMode(string deviceId, ColorCaptureMode capture, OutputProfile output)
    {
        DeviceId = deviceId;
        Capture = capture;
        Output = output;
    }

    internal string DeviceId { get; }
    internal ColorCaptureMode Capture { get; }
    internal OutputProfile Output { get; }

    internal static bool TryCreate(
        CameraModeCatalog catalog,
        ColorCaptureMode capture,
        OutputProfile output,
        [NotNullWhen(true)] out OperatingMode? mode,
        out ModeRejection rejection)
    {
        ArgumentNullException.ThrowIfNull(catalog);
        ArgumentNullException.ThrowIfNull(capture);
        ArgumentNullException.ThrowIfNull(output);

        mode = null;
        if (catalog.Modes.Count == 0)
        {
            rejection = new ModeRejection(ModeRejectionCode.NoAdvertisedModes, "No advertised Color capture tuples are available.");
            return false;
        }
        // Exact membership under ColorCaptureMode's equality: geometry, rate and subtype must all
        // match one catalog entry.
        if (!catalog.Modes.Contains(capture))
        {
            rejection = new ModeRejection(ModeRejectionCode.Unadvertised, "The exact capture geometry, rate and subtype are not advertised by this camera.");
            return false;
        }
        if (capture.Width != output.Width || capture.Height != output.Height)
        {
            rejection = new ModeRejection(ModeRejectionCode.GeometryMismatch, "Output geometry must match the selected advertised capture tuple.");
            return false;
        }
        // An equal or lower output rate is accepted. Only a rate that compares greater than the
        // capture rate is rejected.
        if (output.Rate.CompareTo(capture.Rate) > 0)
        {
            rejection = new ModeRejection(ModeRejectionCode.OutputRateExceedsCapture, "Output rate exceeds the selected capture tuple's rate.");
            return false;
        }

        // Stores the catalog's own element that compares equal with ==, not the caller's instance.
        // The device id also comes from the catalog.
        mode = new OperatingMode(catalog.DeviceId, catalog.Modes.First(tuple => tuple == capture), output);
        rejection = ModeRejection.None;
        return true;
    }
}
