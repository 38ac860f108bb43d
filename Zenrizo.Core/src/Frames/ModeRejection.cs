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

    /// <summary>Width or height is not positive, or a layout is not a validated positive one.</summary>
    InvalidDimensions,

    /// <summary>The frame-rate numerator or denominator is not positive.</summary>
    InvalidRate,

    /// <summary>A stride or payload exceeds the Int32 or managed array range.</summary>
    GeometryOverflow,

    /// <summary>The pixel format is not a defined ModePixelFormat.</summary>
    UnsupportedPixelFormat,

    /// <summary>The pixel format needs an even width (YUY2).</summary>
    EvenWidthRequired,

    /// <summary>The pixel format needs even width and height (NV12, I420).</summary>
    EvenDimensionsRequired,

    /// <summary>A derived value does not fit its native metadata field.</summary>
    MetadataOverflow,

    /// <summary>The camera advertises no capture tuples.</summary>
    NoAdvertisedModes,

    /// <summary>Output width and height differ from the capture tuple's.</summary>
    GeometryMismatch,

    /// <summary>The output rate is higher than the capture tuple's rate.</summary>
    OutputRateExceedsCapture,
}
