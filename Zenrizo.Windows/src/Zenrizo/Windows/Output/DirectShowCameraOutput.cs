/*
 * Reports status for a DirectShow camera component that is installed and registered separately; no
 * frames pass through this class. Start checks the profile against an optional catalog, sizes its
 * shared section, confirms the component DLL is present and registered to this application's copy,
 * and then raises Started. Stop repeats the availability check before raising Stopped. Any failed
 * check raises an Error status and then throws.
 */
using System.IO;
using System.Security.Cryptography;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Transport;

namespace Zenrizo.Windows.Output;

/// <summary>Publisher-compatible DirectShow status output. The supplied DLL has no frame API.</summary>
internal sealed class DirectShowCameraOutput : ICameraOutput
{
    internal const string DllFileName = "Zenrizo.DirectShowCamera.dll";
    internal static readonly Guid ClassId = new("C4E1AE2F-0230-4708-90F5-717D2B445C55");
    private readonly RegistrationInspector inspector;

    internal DirectShowCameraOutput(RegistrationInspector? inspector = null) => this.inspector = inspector ?? new();
    public CameraBackend BackendId => CameraBackend.DirectShow;
    /// <summary>
    /// With no catalog configured, the default endpoint is returned unchanged; otherwise a copy
    /// carrying the catalog is returned.
    /// </summary>
    public TransportEndpoint Endpoint => catalog is null ? TransportEndpoint.DirectShow : TransportEndpoint.DirectShow with { Catalog = catalog };
    private OutputModeCatalog? catalog;

    public void ConfigureCatalog(OutputModeCatalog catalog)
    {
        ArgumentNullException.ThrowIfNull(catalog);
        this.catalog = catalog;
    }

    public event EventHandler<CameraOutputStatus>? Status;

    /// <summary>
    /// Evaluated on every access. A missing DLL gives Missing. Any registration state other than
    /// Registered, including a registration pointing at a different file, gives Stale.
    /// </summary>
    public OutputAvailabilityResult Availability =>
        !File.Exists(inspector.DllPath(DllFileName)) ? new(OutputAvailability.Missing, ZenrizoError.Create(ErrorCode.DependencyMissing))
        : inspector.Inspect(ClassId, DllFileName) == RegistrationState.Registered ? new(OutputAvailability.Available, null)
        : new(OutputAvailability.Stale, ZenrizoError.Create(ErrorCode.RegistrationStale));

    public void Start(OutputProfile profile)
    {
        if (catalog is not null && !catalog.Contains(profile)) throw new ArgumentException("Selected output is absent from its catalog.", nameof(profile));
        // The returned size is discarded.
        SharedFrameHeader.GetSectionSize(profile);
        CheckAvailability();
        Status?.Invoke(this, new(CameraOutputStatusKind.Started));
    }
    public void Stop() { CheckAvailability(); Status?.Invoke(this, new(CameraOutputStatusKind.Stopped)); }
    public void RemovePersistentRegistration()
    {
        // The shipped DirectShow component exposes no explicit unregistration entry point.
    }

    /// <summary>
    /// Raises the Error status before throwing, so listeners see the error code as well as the
    /// exception.
    /// </summary>
    private void CheckAvailability() { if (Availability.Error is { } error) { Status?.Invoke(this, new(CameraOutputStatusKind.Error, error)); throw new InvalidOperationException(error.UserMessage); } }
}
