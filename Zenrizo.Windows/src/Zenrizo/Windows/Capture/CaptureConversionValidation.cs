/*
 * Declares a capture validation state enum and combinable flags for format scaling choices.
 */
namespace Zenrizo.Windows.Capture;

internal enum CaptureConversionValidation
{
    NotValidated = 0,
}

[Flags]
internal enum CaptureFormatFlags
{
    None = 0,
    Downscale = 1,
    Decimate = 1 << 1,
    UpscaleWithWarning = 1 << 2,
}
