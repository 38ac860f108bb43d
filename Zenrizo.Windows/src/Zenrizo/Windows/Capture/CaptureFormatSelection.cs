/*
 * Declares records for a native capture format and for a selection that pairs one with flags and a
 * description.
 */
namespace Zenrizo.Windows.Capture;

internal sealed record CaptureFormat(
    int Width,
    int Height,
    uint FrameRateNumerator,
    uint FrameRateDenominator,
    string Subtype);

internal sealed record CaptureSelection(
    CaptureFormat Format,
    CaptureFormatFlags Flags,
    string Description);
