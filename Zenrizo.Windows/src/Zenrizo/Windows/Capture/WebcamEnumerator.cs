/*
 * Lists video capture devices through Windows device enumeration, leaving out the app's own
 * virtual camera, and probes one device's capture modes against a ten-second deadline.
 * ProbeModesAsync admits one probe at a time under a lock and runs ProbeOwnedAsync on the thread
 * pool. On timeout or caller cancellation it cancels that work through a linked token source.
 * ProbeOwnedAsync disposes both the probe operation and that source, and wraps unexpected failures
 * as CameraCaptureException. ListColorAsync keeps only listed devices that some frame source group
 * reports as a color source.
 */
namespace Zenrizo.Windows.Capture;

using global::Windows.Devices.Enumeration;
using global::Windows.Media.Capture.Frames;

internal sealed class WebcamEnumerator
{
    /// <summary>
    /// The deadline bounds only the caller's wait; when it expires the probe is cancelled, not
    /// awaited.
    /// </summary>
    internal static readonly TimeSpan ProbeTimeout = TimeSpan.FromSeconds(10);
    private readonly Func<string, ICameraModeProbeOperation> createProbe;
    private readonly TimeProvider clock;
    /// <summary>
    /// Guards probe, which is swapped in ProbeModesAsync and read by ProbeCompletion.
    /// </summary>
    private readonly object probeGate = new();
    private Task<CameraModeProbeResult>? probe;

    internal WebcamEnumerator(
        Func<string, ICameraModeProbeOperation>? createProbe = null,
        TimeProvider? clock = null,
        Microsoft.Extensions.Logging.ILogger? logger = null)
    {
        // The default factory captures this, tying each created operation to this enumerator.
        this.createProbe = createProbe ?? (id => new CameraModeProbeOperation(this, id, logger));
        this.clock = clock ?? TimeProvider.System;
    }

    /// <summary>The most recent capability probe, or a completed task when none has been started.</summary>
    internal Task ProbeCompletion
    {
        get
        {
            // Returns a probe even after its caller timed out, so a caller can await it before
            // starting another.
            lock (this.probeGate) return this.probe ?? Task.CompletedTask;
        }
    }

    /// <summary>Probes the capture modes of a device. Only one probe runs at a time; a timeout cancels the probe.</summary>
    internal async Task<CameraModeProbeResult> ProbeModesAsync(
        string deviceId,
        CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(deviceId);
        cancellationToken.ThrowIfCancellationRequested();
        CancellationTokenSource stop;
        Task<CameraModeProbeResult> probeTask;
        lock (this.probeGate)
        {
            Task<CameraModeProbeResult>? previous = this.probe;
            // A probe abandoned by timeout but still running blocks new probes, which fail with
            // ResourceExhausted. A completed or faulted probe is simply replaced.
            if (previous is { IsCompleted: false })
            {
                throw new CameraCaptureException(Zenrizo.Core.Diagnostics.ZenrizoError.Create(
                    Zenrizo.Core.Diagnostics.ErrorCode.ResourceExhausted,
                    "A previous camera capability probe is still completing.",
                    []));
            }
            // Linked so both the caller's token and CancelProbe reach the probe. ProbeOwnedAsync
            // owns and disposes this source.
            stop = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            this.probe = probeTask = Task.Run(() => this.ProbeOwnedAsync(deviceId, stop));
            // Reads the exception of a faulted probe, so an abandoned probe's failure is observed.
            // It runs only on fault, not on success or cancellation.
            _ = probeTask.ContinueWith(
                task => _ = task.Exception,
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.NotOnRanToCompletion,
                TaskScheduler.Default);
        }
        try
        {
            // WaitAsync stops waiting but not the task itself. The injected clock decides when the
            // ten seconds elapse.
            return await probeTask.WaitAsync(ProbeTimeout, this.clock, cancellationToken).ConfigureAwait(false);
        }
        catch (TimeoutException exception)
        {
            // The probe may have finished and disposed stop concurrently; CancelProbe ignores that
            // case.
            CancelProbe(stop);
            throw new CameraCaptureException(
                Zenrizo.Core.Diagnostics.ZenrizoError.Create(
                    Zenrizo.Core.Diagnostics.ErrorCode.Timeout,
                    "Camera capability probe did not complete before its deadline.",
                    []),
                exception);
        }
        catch (OperationCanceledException)
        {
            CancelProbe(stop);
            throw;
        }
    }

    private async Task<CameraModeProbeResult> ProbeOwnedAsync(string deviceId, CancellationTokenSource stop)
    {
        try
        {
            ICameraModeProbeOperation? operation = null;
            try
            {
                stop.Token.ThrowIfCancellationRequested();
                operation = this.createProbe(deviceId);
                IReadOnlyList<NativeCaptureMode> nativeModes =
                    await operation.InitializeAndReadAsync(stop.Token).ConfigureAwait(false);
                // A cancel that arrives while the device initializes discards the modes read
                // instead of returning them.
                stop.Token.ThrowIfCancellationRequested();
                CameraModeProbeResult probeResult = CameraModeCapabilities.Create(deviceId, nativeModes);
                return probeResult with { SharingMode = operation.SharingMode };
            }
            finally
            {
                // The nested finally disposes stop even if disposing the operation throws.
                try
                {
                    operation?.Dispose();
                }
                finally
                {
                    stop.Dispose();
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellations and already-mapped capture errors pass through unwrapped; only other
            // exceptions are mapped.
            throw;
        }
        catch (CameraCaptureException)
        {
            throw;
        }
        catch (Exception exception)
        {
            throw new CameraCaptureException(WebcamSource.MapException(exception), exception);
        }
    }

    private static void CancelProbe(CancellationTokenSource stop)
    {
        // Cancel can race with the probe's own disposal of the source, so ObjectDisposedException
        // is swallowed.
        try { stop.Cancel(); }
        catch (ObjectDisposedException) { }
    }

    internal async Task<IReadOnlyList<WebcamDescriptor>> ListAsync(
        CancellationToken cancellationToken = default)
    {
        return (await DeviceInformation.FindAllAsync(DeviceClass.VideoCapture)
                .AsTask(cancellationToken).ConfigureAwait(false))
            .Select(device => new WebcamDescriptor(device.Id, device.Name, device.IsDefault))
            .Where(device => !IsOwnCamera(device))
            .ToArray();
    }

    internal static bool IsOwnCamera(WebcamDescriptor device)
    {
        // Matches the virtual camera by any of its known friendly names or by a device-id
        // fragment, ignoring case.
        return device.FriendlyName.Equals("Zenrizo Virtual Camera", StringComparison.OrdinalIgnoreCase)
            || device.FriendlyName.Equals("Zenrizo Virtual Camera (MF)", StringComparison.OrdinalIgnoreCase)
            || device.FriendlyName.Equals("Zenrizo Virtual Camera (MF) (Windows Virtual Camera)", StringComparison.OrdinalIgnoreCase)
            || device.DeviceId.Contains("C4E1AE2F-0230-4708-90F5-717D2B445C55", StringComparison.OrdinalIgnoreCase)
            || device.DeviceId.Contains("B46F31C9-7AFC-4D1E-9601-69DBF7E79029", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The listed cameras that expose a color frame source.</summary>
    internal async Task<IReadOnlyList<WebcamDescriptor>> ListColorAsync(
        CancellationToken cancellationToken = default)
    {
        IReadOnlyList<WebcamDescriptor> devices = await this.ListAsync(cancellationToken).ConfigureAwait(false);
        IReadOnlyList<MediaFrameSourceGroup> groups = await MediaFrameSourceGroup
            .FindAllAsync().AsTask(cancellationToken).ConfigureAwait(false);
        // Sources without device information are skipped. Ids are compared ignoring case, so a
        // device id differing only in case still counts as color.
        HashSet<string> colorIds = groups
            .SelectMany(group => group.SourceInfos)
            .Where(info => info.SourceKind == MediaFrameSourceKind.Color)
            .Select(info => info.DeviceInformation?.Id)
            .Where(id => id is not null)
            .Select(id => id!)
            .ToHashSet(StringComparer.OrdinalIgnoreCase);
        return devices.Where(device => colorIds.Contains(device.DeviceId)).ToArray();
    }
}
