/*
 * Exposes a Media Foundation virtual camera as a camera output, with all state changes serialized
 * under one lock. Start checks OS support, registration and the profile against the catalog,
 * creates the camera handle once, and pushes the catalog before starting the camera.
 * ConfigureCatalog stops a running camera when the catalog actually changes and pushes the new
 * one, leaving the restart to the next Start. RemovePersistentRegistration releases the handle so
 * that a later Start creates a fresh one; Dispose releases it for good.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Windows.Win32;
using Windows.Win32.Graphics.Direct3D12;
using Windows.Win32.System.Com;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Transport;
using Vortice.MediaFoundation;

namespace Zenrizo.Windows.Output;

/// <summary>Media Foundation virtual-camera output. The shared-section adapter remains untouched.</summary>
internal sealed class MediaFoundationCameraOutput : ICameraOutput, IDisposable
{
    internal const string DllFileName = "Zenrizo.MFCamera.dll";
    internal const string FriendlyName = "Zenrizo Virtual Camera (MF)";
    internal static readonly Guid ClassId = new("B46F31C9-7AFC-4D1E-9601-69DBF7E79029");
    private readonly RegistrationInspector inspector;
    private readonly OsVersionGate gate;
    private readonly IVirtualCameraApi api;
    private readonly object sync = new();
    /// <summary>
    /// Created lazily by Start or RemovePersistentRegistration. cameraStarted records whether Start
    /// has run on this handle.
    /// </summary>
    private IVirtualCameraHandle? camera;
    private bool cameraStarted;
    private bool disposed;

    internal MediaFoundationCameraOutput(RegistrationInspector? inspector = null, OsVersionGate? gate = null, IVirtualCameraApi? api = null)
    {
        this.inspector = inspector ?? new();
        this.gate = gate ?? new();
        this.api = api ?? new VirtualCameraApi();
    }

    public CameraBackend BackendId => CameraBackend.MediaFoundation;
    public TransportEndpoint Endpoint => catalog is null ? TransportEndpoint.MediaFoundation : TransportEndpoint.MediaFoundation with { Catalog = catalog };
    public void ConfigureCatalog(OutputModeCatalog next)
    {
        ArgumentNullException.ThrowIfNull(next);
        lock (sync)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            // An unset catalog compares as Fallback. Configuring Fallback first, or repeating the
            // current catalog, therefore only stores it and leaves the camera alone.
            if (next.Equals(catalog ?? OutputModeCatalog.Fallback))
            {
                catalog = next;
                return;
            }
            if (camera is not null)
            {
                // A started camera is stopped before the new catalog is pushed. The next Start
                // then sees cameraStarted as false and starts the camera again.
                if (cameraStarted)
                {
                    camera.Stop();
                    cameraStarted = false;
                }
                camera.ConfigureCatalog(next);
            }
            catalog = next;
        }
    }
    public event EventHandler<CameraOutputStatus>? Status;
    private OutputModeCatalog? catalog;

    public OutputAvailabilityResult Availability =>
        !gate.SupportsMediaFoundationCamera || !api.IsAvailable ? new(OutputAvailability.Unsupported, ZenrizoError.Create(ErrorCode.UnsupportedFeature))
        : !File.Exists(inspector.DllPath(DllFileName)) ? new(OutputAvailability.Missing, ZenrizoError.Create(ErrorCode.DependencyMissing))
        : inspector.Inspect(ClassId, DllFileName) == RegistrationState.Registered ? new(OutputAvailability.Available, null)
        : new(OutputAvailability.Stale, ZenrizoError.Create(ErrorCode.RegistrationStale));

    public void Start(OutputProfile profile)
    {
        // Runs before the lock and the availability check, so any exception from it surfaces
        // without an Error status event.
        SharedFrameHeader.GetSectionSize(profile);
        lock (sync)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            if (Availability.Error is { } error)
            {
                Status?.Invoke(this, new(CameraOutputStatusKind.Error, error));
                throw new InvalidOperationException(error.UserMessage);
            }
            try
            {
                // With no catalog configured, the profile's default catalog serves both as the
                // check here and as the catalog pushed below.
                if (!(catalog ?? SharedFrameHeader.DefaultCatalog(profile)).Contains(profile))
                    throw new ArgumentException("Selected output is absent from its catalog.", nameof(profile));
                // MF owns camera discovery/activation. Windows creates the COM activation process on
                // demand when a client opens the device; there is no host process to spawn here.
                camera ??= api.Create();
                // A second Start on a running camera skips this block and only raises Started
                // again.
                if (!cameraStarted)
                {
                    // Publisher bundles are installed independently; their non-8K videoconferencing
                    // catalog must be pushed to the active AppContainer-sensitive source before START.
                    camera.ConfigureCatalog(catalog ?? SharedFrameHeader.DefaultCatalog(profile));
                    camera.Start();
                    cameraStarted = true;
                }
            }
            catch (Exception exception)
            {
                // One specific HRESULT maps to RegistrationStale, and every other failure maps to
                // BackendUnavailable. The message records the exception type and the HRESULT in
                // hex.
                ErrorCode code = exception.HResult == unchecked((int)0x80040154) ? ErrorCode.RegistrationStale
                    : ErrorCode.BackendUnavailable;
                Status?.Invoke(this, new(CameraOutputStatusKind.Error, ZenrizoError.Create(code, $"MF start failed: {exception.GetType().Name}, HRESULT {exception.HResult:X8}")));
                throw;
            }
        }
        // Raised after the lock is released, so handlers run without holding sync.
        Status?.Invoke(this, new(CameraOutputStatusKind.Started));
    }
    public void Stop()
    {
        // Only checks disposal; the camera keeps running until a catalog change, removal or
        // Dispose.
        lock (sync) ObjectDisposedException.ThrowIf(disposed, this);
        Status?.Invoke(this, new(CameraOutputStatusKind.Stopped));
    }
    public void RemovePersistentRegistration()
    {
        lock (sync)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            // Without OS or API support there is nothing to remove, and the call returns silently.
            if (!gate.SupportsMediaFoundationCamera || !api.IsAvailable) return;
            camera ??= api.Create();
            try { camera.Remove(); }
            catch (COMException exception) when (exception.HResult ==
                unchecked((int)0xC00D36B2) /* MF_E_INVALIDREQUEST */)
            {
                // The failed removal counts as success if the camera then reports itself absent.
                // If that probe throws, both exceptions are raised together; otherwise the
                // original exception is rethrown.
                try { if (!camera.IsPresent) return; }
                catch (Exception probeException) { throw new AggregateException("MF removal failed and absence could not be verified.", exception, probeException); }
                throw;
            }
            finally
            {
                // The handle is released whether or not removal succeeded, so the next Start
                // creates a new one.
                IVirtualCameraHandle owned = camera;
                camera = null;
                cameraStarted = false;
                owned.Dispose();
            }
        }
    }
    public void Dispose()
    {
        lock (sync)
        {
            // A second call does nothing. The handle is disposed inside the lock, so no Start can
            // run during teardown.
            if (disposed) return;
            disposed = true;
            IVirtualCameraHandle? owned = camera;
            camera = null;
            cameraStarted = false;
            if (owned is null) return;
            owned.Dispose();
        }
    }
}

/// <summary>
/// Gates on the OS build number. Build 22000 and above counts as supported, the same threshold
/// VirtualCameraApi checks.
/// </summary>
internal sealed class OsVersionGate
{
    /// <summary>
    /// Uses the build number of the running OS.
    /// </summary>
    internal OsVersionGate() : this(Environment.OSVersion.Version.Build) { }
    internal OsVersionGate(int buildNumber) => BuildNumber = buildNumber;
    internal int BuildNumber { get; }
    internal bool SupportsMediaFoundationCamera => BuildNumber >= 22000;
}
