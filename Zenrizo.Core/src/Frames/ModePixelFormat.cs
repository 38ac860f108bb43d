namespace Zenrizo.Core.Frames;

/// <summary>Sample formats whose layout ModeValidation can compute.</summary>
internal enum ModePixelFormat
{
    Bgra32,
    Rgb32,
    Rgb24,
    Yuy2,
    Nv12,
    I420
}
