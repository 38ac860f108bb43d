// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
using DirectN;

namespace Vortice.MediaFoundation;

/// <summary>MF_MT_* attribute keys.</summary>
public static class MediaTypeAttributeKeys
{
    public static readonly Guid MajorType = Constants.MF_MT_MAJOR_TYPE;
    public static readonly Guid Subtype = Constants.MF_MT_SUBTYPE;
    public static readonly Guid FrameSize = Constants.MF_MT_FRAME_SIZE;
    public static readonly Guid FrameRate = Constants.MF_MT_FRAME_RATE;
    public static readonly Guid PixelAspectRatio = Constants.MF_MT_PIXEL_ASPECT_RATIO;
    public static readonly Guid InterlaceMode = Constants.MF_MT_INTERLACE_MODE;
    public static readonly Guid AvgBitrate = Constants.MF_MT_AVG_BITRATE;
    public static readonly Guid DefaultStride = Constants.MF_MT_DEFAULT_STRIDE;
    public static readonly Guid Mpeg2Profile = Constants.MF_MT_MPEG2_PROFILE;
    public static readonly Guid MpegSequenceHeader = Constants.MF_MT_MPEG_SEQUENCE_HEADER;
    public static readonly Guid VideoPrimaries = Constants.MF_MT_VIDEO_PRIMARIES;
    public static readonly Guid TransferFunction = Constants.MF_MT_TRANSFER_FUNCTION;
}
