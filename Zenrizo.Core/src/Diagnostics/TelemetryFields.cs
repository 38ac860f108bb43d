using System.Linq;
using System.Security.Cryptography;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Diagnostics;

// One definition per telemetry field, so a mode, profile, device or hash means
// the same thing wherever it is emitted.
internal static class TelemetryFields
{
    // The device ID is a MediaFoundation symbolic link carrying the raw VID/PID
    // and serial. Only this hash of it is ever logged.
    internal static string? DeviceHash(string? deviceId)
        => string.IsNullOrEmpty(deviceId)
            ? null
            : Convert.ToHexString(SHA256.HashData(
                System.Text.Encoding.UTF8.GetBytes(deviceId)));

    /// <summary>
    /// Anonymous shapes fix the field names that show up in the JSON for every event using them.
    /// </summary>
    internal static object? Mode(ColorCaptureMode? mode)
        => mode is null
            ? null
            : new
            {
                Width = mode.Width,
                Height = mode.Height,
                Rate = mode.Rate.ToString(),
                Fps = Fps(mode.Rate),
                Subtype = mode.Subtype,
            };

    internal static object? Profile(OutputProfile? profile)
        => profile is null
            ? null
            : new
            {
                Width = profile.Width,
                Height = profile.Height,
                Rate = profile.Rate.ToString(),
                Fps = Fps(profile.Rate),
            };

    /// <summary>
    /// The null-forgiving operator holds only if the sequence contains no null modes.
    /// </summary>
    internal static object[] Modes(IEnumerable<ColorCaptureMode> modes)
        => modes.Select(static mode => Mode(mode)!).ToArray();

    internal static string? FileName(string? path)
        => string.IsNullOrEmpty(path) ? null : Path.GetFileName(path);

    /// <summary>
    /// Rounded to 3 decimals, so 30000/1001 reports as 29.97. A zero denominator would give
    /// infinity or NaN.
    /// </summary>
    private static double Fps(FrameRate rate)
        => Math.Round((double)rate.Numerator / rate.Denominator, 3);
}
