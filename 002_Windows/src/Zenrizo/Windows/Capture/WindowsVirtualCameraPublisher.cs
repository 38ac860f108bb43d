using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Windows.Capture;

/// <summary>
/// One camera format. The frame rate is the fraction FpsNumerator / FpsDenominator, for example
/// 30000/1001 ≈ 29.97 fps.
/// </summary>
internal sealed record NativeCaptureMode(
    uint Width,
    uint Height,
    uint FpsNumerator,
    uint FpsDenominator,
    string Subtype);

/// <summary>
/// A camera format left out, together with the reason it was excluded.
/// </summary>
internal sealed record CaptureModeExclusion(NativeCaptureMode Format, string Reason);
