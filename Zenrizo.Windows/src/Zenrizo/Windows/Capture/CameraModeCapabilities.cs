/*
 * Turns native capture-format descriptions into a catalog of colour capture modes and records each
 * rejected entry with its reason. Create walks the input in order and passes each entry to
 * TryNormalize, keeping only the first of any modes the set treats as equal. TryNormalize checks
 * dimensions, rate and subtype, and reduces the rate by its greatest common divisor before
 * ModeValidation builds the profile. Known YUV subtypes also get a layout check, while other
 * subtypes are accepted without one.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Zenrizo.Core.Frames;
using Windows.Media.Capture;

namespace Zenrizo.Windows.Capture;

internal sealed record CameraModeProbeResult(
    CameraModeCatalog Catalog,
    ReadOnlyCollection<CaptureModeExclusion> Exclusions) {
    /// <summary>
    /// Computed on every read, so it is always NotValidated, whatever the probe found.
    /// </summary>
    internal CaptureConversionValidation ConversionValidation => CaptureConversionValidation.NotValidated;
    /// <summary>
    /// Init-only and left null by Create, so a caller has to supply it with a with-expression or
    /// initializer.
    /// </summary>
    internal MediaCaptureSharingMode? SharingMode { get; init; }
}

/// <summary>Pure, native-free code that turns WinRT discovery metadata into managed modes.</summary>
internal static class CameraModeCapabilities {
    /// <summary>Normalises native rates and formats; malformed entries are exclusions.</summary>
    internal static CameraModeProbeResult Create(string deviceId, IEnumerable<NativeCaptureMode> formats) {
        ArgumentNullException.ThrowIfNull(formats);
        var modes = new List<ColorCaptureMode>();
        var exclusions = new List<CaptureModeExclusion>();
        // Deduplicates after normalisation, so 60000/2000 and 30/1 at the same size and subtype
        // can collapse to one mode, and the first one seen sets the order.
        var seen = new HashSet<ColorCaptureMode>();
        foreach (var format in formats) {
            if (TryNormalize(format, out var mode, out var reason)) {
                if (seen.Add(mode))
                    modes.Add(mode);
            } else {
                // The untouched native entry is kept, so malformed input stays visible in the
                // result instead of being dropped.
                exclusions.Add(new CaptureModeExclusion(format, reason));
            }
        }
        return new CameraModeProbeResult(new CameraModeCatalog(deviceId, modes), exclusions.AsReadOnly());
    }

    /// <summary>Reuses the core profile/layout validators unchanged.</summary>
    internal static bool TryNormalize(NativeCaptureMode format, [NotNullWhen(true)] out ColorCaptureMode mode, out string reason) {
        ArgumentNullException.ThrowIfNull(format);
        mode = null!;
        // The later int casts need values from 1 to int.MaxValue, so zero and oversized dimensions
        // are rejected here before any cast.
        if (format.Width == 0 || format.Height == 0 ||
            format.Width > int.MaxValue || format.Height > int.MaxValue) {
            reason = "Capture dimensions do not fit the positive managed integer range.";
            return false;
        }
        if (format.FpsNumerator == 0 || format.FpsDenominator == 0) {
            reason = "Capture rate numerator and denominator must be positive.";
            return false;
        }

        // Euclid's algorithm: for 60000/2000 the loop sets divisor to 2000 and remainder to 0 in
        // one step, giving 30/1, while 30000/1001 has divisor 1 and stays as it is.
        uint divisor = format.FpsNumerator;
        for (uint remainder = format.FpsDenominator; remainder != 0;) {
            uint next = divisor % remainder; divisor = remainder; remainder = next;
        }
        uint numerator = format.FpsNumerator / divisor, denominator = format.FpsDenominator / divisor;
        // Reduction can leave values above int.MaxValue, for example 4294967295/1, and these would
        // wrap when cast.
        if (numerator > int.MaxValue || denominator > int.MaxValue) {
            reason = "Normalized capture rate does not fit the managed integer range.";
            return false;
        }
        if (string.IsNullOrWhiteSpace(format.Subtype)) {
            reason = "Capture subtype metadata is missing.";
            return false;
        }
        if (!ModeValidation.TryCreateOutputProfile(
                (int)format.Width, (int)format.Height,
                (int)numerator, (int)denominator,
                out var profile, out var rejection)) {
            reason = rejection.Message;
            return false;
        }

        // Matching ignores case, but the mode later stores the subtype as the device reported it.
        ModePixelFormat? knownFormat = format.Subtype.ToUpperInvariant() switch {
            "YUY2" => ModePixelFormat.Yuy2,
            "NV12" => ModePixelFormat.Nv12,
            "I420" or "IYUV" => ModePixelFormat.I420,
            _ => null
        };
        // A profile can pass rate and size checks yet still fail the layout rules for a known
        // pixel format.
        if (knownFormat is { } pixelFormat
            && !ModeValidation.TryGetLayout(profile, pixelFormat, out _, out rejection)) {
            reason = rejection.Message;
            return false;
        }

        mode = new ColorCaptureMode(profile.Width, profile.Height, profile.Rate, format.Subtype);
        // Success always clears reason, so callers see an empty string instead of stale text.
        reason = string.Empty; return true;
    }
}
