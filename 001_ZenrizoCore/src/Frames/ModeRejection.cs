namespace Zenrizo.Core.Frames;

/// <summary>
/// Reason an explicit camera-mode request was rejected, for instance an unadvertised tuple
/// (<see cref="ModeRejectionCode.Unadvertised"/>) or invalid sample format attributes
/// (<see cref="ModeRejectionCode.InvalidFormatAttributes"/>).
/// </summary>
internal readonly record struct ModeRejection(ModeRejectionCode Code, string Message)
{
    internal static ModeRejection None => new(ModeRejectionCode.None, string.Empty);
}

internal enum ModeRejectionCode
{
    /// <summary>No rejection; the request may be acquired.</summary>
    None = 0,

    /// <summary>Media capture is not ready yet.</summary>
    MediaCaptureNotReady,

    /// <summary>Device id resolves to no advertised camera, or the pinned capability instance was replaced.</summary>
    UnknownOrStaleDevice,

    /// <summary>The coordinator is idle and holds no capability instance for the request.</summary>
    CoordinatorIdle,

    /// <summary>The default mode is no longer an advertised tuple.</summary>
    DefaultUnavailable,

    /// <summary>No advertised tuple has exactly this width, height, rate, and subtype.</summary>
    Unadvertised,

    /// <summary>Sample format attributes failed validation; no pixel was captured.</summary>
    InvalidFormatAttributes,
}
