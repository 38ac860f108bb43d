/*
 * Wraps a ZenrizoError in an exception whose message is the error's user message, and keeps the
 * error object itself available through Error.
 */
using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Windows.Capture;

/// <summary>
/// Carries a ZenrizoError code alongside the exception.
/// </summary>
internal sealed class CameraCaptureException : Exception
{
    internal CameraCaptureException(ZenrizoError error) : base(error.UserMessage) => Error = error;

    internal CameraCaptureException(ZenrizoError error, Exception innerException)
        : base(error.UserMessage, innerException) => Error = error;

    internal ZenrizoError Error { get; }
}
