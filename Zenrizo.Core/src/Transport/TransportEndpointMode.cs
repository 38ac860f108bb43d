namespace Zenrizo.Core.Transport;

internal enum TransportEndpointMode
{
    /// <summary>Attach to a section the Media Foundation host created (Global\).</summary>
    Attach,
    /// <summary>Create the section for DirectShow consumers (Local\).</summary>
    Create
}
