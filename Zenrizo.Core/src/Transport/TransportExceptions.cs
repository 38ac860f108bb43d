/*
 * Describes where a transport connects and the error it raises. TransportEndpoint pairs a section
 * name and an event name with a mode, an optional SDDL string and an optional catalog. Its two
 * presets differ in object namespace and in mode.
 */
using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Core.Transport;

internal sealed record TransportEndpoint(
    string SectionName,
    string EventName,
    TransportEndpointMode Mode,
    string? SecurityDescriptorSddl,
    OutputModeCatalog? Catalog = null)
{
    /// <summary>
    /// Global\ names place these objects in the Windows namespace shared across sessions; this
    /// preset uses Attach mode.
    /// </summary>
    internal static TransportEndpoint MediaFoundation { get; } = new(
        @"Global\ZenrizoFrames",
        @"Global\ZenrizoFrameReady",
        TransportEndpointMode.Attach,
        null);

    /// <summary>
    /// Uses the session-local names from TransportConstants with Create mode.
    /// </summary>
    internal static TransportEndpoint DirectShow { get; } = new(
        TransportConstants.DirectShowSectionName,
        TransportConstants.DirectShowEventName,
        TransportEndpointMode.Create,
        null);
}

/// <summary>
/// Carries a ZenrizoError whose user message becomes the exception message, and notes whether the
/// endpoint was unavailable.
/// </summary>
internal sealed class TransportException : Exception
{
    internal TransportException(
        ZenrizoError error,
        bool endpointUnavailable = false,
        Exception? innerException = null)
        : base(error.UserMessage, innerException)
    {
        Error = error;
        EndpointUnavailable = endpointUnavailable;
    }

    internal ZenrizoError Error { get; }
    internal bool EndpointUnavailable { get; }
}
