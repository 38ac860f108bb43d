using Vortice.MediaFoundation;
namespace Zenrizo.Windows.Video;

/// <summary>H.264 colour description: bit depth, primaries and transfer function.</summary>
internal readonly record struct H264Colour(
    int BitDepth,
    VideoPrimaries? Primaries,
    VideoTransferFunction? Transfer);
