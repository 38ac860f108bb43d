using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Windows.Capture;

/// <summary>
/// Carries a ZenrizoError code alongside the exception.
/// </summary>
internal sealed class CameraCaptureException : Exception
{
    internal ZenrizoError Error { get; }
}
