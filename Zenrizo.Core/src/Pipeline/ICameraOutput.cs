/*
 * Defines the contract for a camera sink: it reports its backend, availability and endpoint,
 * starts and stops with an output profile, and raises status events.
 */
using Zenrizo.Core.Frames;
using Zenrizo.Core.Transport;

namespace Zenrizo.Core.Pipeline;

internal interface ICameraOutput
{
    CameraBackend BackendId { get; }
    OutputAvailabilityResult Availability { get; }
    TransportEndpoint Endpoint { get; }
    void Start(OutputProfile profile);
    void Stop();
    void RemovePersistentRegistration();
    event EventHandler<CameraOutputStatus> Status;

    /// <summary>
    /// The default implementation accepts only the fallback catalog or the default 720p30 catalog.
    /// Any other catalog throws NotSupportedException.
    /// </summary>
    void ConfigureCatalog(OutputModeCatalog catalog)
    {
        if (!catalog.Equals(OutputModeCatalog.Fallback) && !catalog.Equals(SharedFrameHeader.DefaultCatalog(OutputProfile.Profile720p30)))
        {
            throw new NotSupportedException("This output does not implement dynamic catalog configuration.");
        }
    }
}
