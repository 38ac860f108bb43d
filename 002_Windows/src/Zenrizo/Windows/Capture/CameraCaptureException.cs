using Zenrizo.Core.Diagnostics;
using FrameworkDevice = Vortice.MediaFoundation.IMFVirtualCamera;

namespace Zenrizo.Windows.Capture;

/// <summary>
/// Carries a ZenrizoError code alongside the exception.
/// </summary>
internal sealed class CameraCaptureException : Exception
{
    internal ZenrizoError Error { get; }
}
