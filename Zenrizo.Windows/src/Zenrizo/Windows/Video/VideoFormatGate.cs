/*
 * Checks decoded video properties against the supported format: an MP4 or M4V container, one H.264
 * stream, 8-bit, not HDR, and at most 4096 x 2304. Checks run in a fixed order and only the first
 * failing reason is reported. The result is either valid or an unsupported-format error naming the
 * file.
 */
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Windows.Video;

internal sealed record VideoFormatProperties(string Extension, Guid Subtype, int Width, int Height, int BitDepth,
    Vortice.MediaFoundation.VideoPrimaries? Primaries = null, Vortice.MediaFoundation.VideoTransferFunction? Transfer = null,
    int VideoStreamCount = 1);

internal static class VideoFormatGate
{
    internal static MediaValidationResult Validate(VideoFormatProperties properties, string? path = null)
    {
        ArgumentNullException.ThrowIfNull(properties);
        string? reason = null;
        // The extension comparison ignores case, so ".MP4" passes.
        if (!string.Equals(properties.Extension, ".mp4", StringComparison.OrdinalIgnoreCase)
            && !string.Equals(properties.Extension, ".m4v", StringComparison.OrdinalIgnoreCase))
            reason = "container must be MP4 (.mp4 or .m4v)";
        else if (properties.VideoStreamCount != 1) reason = "exactly one video stream is required";
        else if (properties.Subtype != Vortice.MediaFoundation.VideoFormatGuids.H264)
            reason = "codec must be H.264";
        else if (properties.BitDepth != 8) reason = "bit depth must be 8-bit";
        else if (properties.Primaries == Vortice.MediaFoundation.VideoPrimaries.BT2020
            || properties.Transfer is Vortice.MediaFoundation.VideoTransferFunction.BT2100_PQ or Vortice
                .MediaFoundation.VideoTransferFunction.BT2100_HLG)
            reason = "HDR (BT.2020 primaries, PQ or HLG) is unsupported";
        else if (properties.Width <= 0 || properties.Height <= 0
            || properties.Width > 4096 || properties.Height > 2304)
            reason = "resolution must be positive and at most 4096 x 2304";

        // Only the file name, not the full path, is attached to the error, and none when no path
        // is given.
        return reason is null
            ? MediaValidationResult.Valid
            : new MediaValidationResult(ErrorCatalog.Create(ErrorCode.UnsupportedVideoFormat, reason,
                string.IsNullOrEmpty(path) ? null : Path.GetFileName(path)));
    }
}
