/*
 * Opens a camera through MediaCapture only to read the formats its colour sources support.
 * InitializeAndReadAsync checks the id against the enumerated colour devices, then asks
 * ReadSharedFirstAsync to drive ReadAsync, and it records which sharing mode produced the list.
 * The class holds at most one MediaCapture in a field, and each ReadAsync disposes the previous
 * one before opening another. The last capture stays open after the modes are returned, until
 * Dispose. Telemetry for opening, failure, success and closing carries a hashed device id instead
 * of the raw one.
 */
using Microsoft.Extensions.Logging;
using Zenrizo.Core.Diagnostics;
using Windows.Media.Capture;
using Windows.Media.Capture.Frames;

namespace Zenrizo.Windows.Capture;

internal interface ICameraModeProbeOperation : IDisposable {
    /// <summary>
    /// Implementations that don't provide their own SharingMode report null.
    /// </summary>
    MediaCaptureSharingMode? SharingMode => null;
    Task<IReadOnlyList<NativeCaptureMode>> InitializeAndReadAsync(CancellationToken cancellationToken);
}

internal sealed class CameraModeProbeOperation : ICameraModeProbeOperation {
    const string Purpose = "discovery";
    readonly WebcamEnumerator enumerator;
    readonly string deviceId;
    readonly ILogger? logger;
    /// <summary>
    /// The most recent capture, kept open after ReadAsync returns; only Release closes it, and
    /// captureSharing remembers its mode for the close event.
    /// </summary>
    MediaCapture? capture;
    MediaCaptureSharingMode captureSharing;

    public CameraModeProbeOperation(
        WebcamEnumerator enumerator,
        string deviceId,
        ILogger? logger = null) {
        this.enumerator = enumerator;
        this.deviceId = deviceId;
        this.logger = logger;
    }

    /// <summary>
    /// Stays null until a read finishes without throwing.
    /// </summary>
    public MediaCaptureSharingMode? SharingMode { get; private set; }

    public async Task<IReadOnlyList<NativeCaptureMode>> InitializeAndReadAsync(
        CancellationToken cancellationToken) {
        cancellationToken.ThrowIfCancellationRequested();
        WebcamSource.RequireDevice(await enumerator.ListColorAsync(cancellationToken).ConfigureAwait(false), deviceId);
        cancellationToken.ThrowIfCancellationRequested();
        // The lambda carries the caller's token into both the shared attempt and any exclusive
        // attempt.
        var (modes, sharing) = await ReadSharedFirstAsync(mode => ReadAsync(mode, cancellationToken)).ConfigureAwait(false);
        SharingMode = sharing;
        return modes;
    }

    /// <summary>Tries the non-disruptive sharing mode first; exclusive is explicit fallback only.</summary>
    internal static async Task<(IReadOnlyList<NativeCaptureMode> Modes, MediaCaptureSharingMode Sharing)> ReadSharedFirstAsync(
        Func<MediaCaptureSharingMode, Task<IReadOnlyList<NativeCaptureMode>>> read) {
        ArgumentNullException.ThrowIfNull(read);
        try {
            // An empty shared result falls through to exclusive control, as does any exception
            // that is neither cancellation nor a device-level failure.
            var modes = await read(MediaCaptureSharingMode.SharedReadOnly).ConfigureAwait(false);
            if (modes.Count > 0)
                return (modes, MediaCaptureSharingMode.SharedReadOnly);
        } catch (Exception exception) when (
            exception is not OperationCanceledException && !IsFinalSharedFailure(exception)) {
        }
        // Exceptions from the exclusive attempt are not caught here and reach the caller
        // unchanged.
        return (await read(MediaCaptureSharingMode.ExclusiveControl).ConfigureAwait(false),
            MediaCaptureSharingMode.ExclusiveControl);
    }

    /// <summary>Device absence cannot improve by changing sharing mode.</summary>
    internal static bool IsFinalSharedFailure(Exception exception) =>
        Map(exception).Code is ErrorCode.DeviceNotFound or ErrorCode.DeviceInUse or ErrorCode.Authorization or ErrorCode.Hardware;

    /// <summary>
    /// Camera exceptions already carry their error; any other exception is classified by
    /// WebcamSource.MapException.
    /// </summary>
    static ZenrizoError Map(Exception exception) =>
        exception is CameraCaptureException cameraException ? cameraException.Error : WebcamSource.MapException(exception);

    async Task<IReadOnlyList<NativeCaptureMode>> ReadAsync(
        MediaCaptureSharingMode sharing,
        CancellationToken cancellationToken) {
        // Disposes the capture left by a failed or empty shared attempt before the exclusive
        // attempt opens the device.
        Release();
        cancellationToken.ThrowIfCancellationRequested();
        var localCapture = new MediaCapture();
        // Stored before InitializeAsync so that a capture whose initialisation fails is still
        // disposed by a later Release or Dispose.
        capture = localCapture;
        captureSharing = sharing;
        var deviceHash = TelemetryFields.DeviceHash(deviceId);
        logger?.Telemetry("camera.opening", new {
            Purpose,
            DeviceHash = deviceHash,
            CaptureSharing = sharing
        });
        try {
            // Video-only, with frames preferred in CPU memory, for the device id this operation
            // was built with.
            await localCapture.InitializeAsync(new() {
                VideoDeviceId = deviceId,
                StreamingCaptureMode = StreamingCaptureMode.Video,
                SharingMode = sharing,
                MemoryPreference = MediaCaptureMemoryPreference.Cpu
            }).AsTask().ConfigureAwait(false);
        } catch (Exception exception) when (exception is not OperationCanceledException) {
            var error = Map(exception);
            logger?.Telemetry("camera.open-failed", new {
                Purpose,
                DeviceHash = deviceHash,
                CaptureSharing = sharing,
                error.Code,
                error.TechnicalDetail
            });
            // Rethrows the original exception so ReadSharedFirstAsync can classify it for the
            // fallback decision.
            throw;
        }
        cancellationToken.ThrowIfCancellationRequested();
        // Flattens the formats of every colour source without removing duplicates;
        // CameraModeCapabilities.Create deduplicates later.
        var modes = localCapture.FrameSources.Values
            .Where(static source => source.Info.SourceKind == MediaFrameSourceKind.Color)
            .SelectMany(static source => source.SupportedFormats.Select(static format => new NativeCaptureMode(
                format.VideoFormat.Width,
                format.VideoFormat.Height,
                format.FrameRate.Numerator,
                format.FrameRate.Denominator,
                format.Subtype)))
            .ToArray();
        logger?.Telemetry("camera.opened", new {
            Purpose,
            DeviceHash = deviceHash,
            CaptureSharing = sharing,
            SupportedModeCount = modes.Length
        });
        return modes;
    }

    /// <summary>
    /// Clears the field before disposing, so repeated calls do nothing, and a closed event is
    /// logged only when a capture was actually disposed.
    /// </summary>
    void Release() {
        var captured = capture;
        capture = null;
        if (captured is null)
            return;
        captured.Dispose();
        logger?.Telemetry("camera.closed", new {
            Purpose,
            DeviceHash = TelemetryFields.DeviceHash(deviceId),
            CaptureSharing = captureSharing
        });
    }

    public void Dispose() => Release();
}
