using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Windows.Capture;

/// <summary>
/// The webcam rules shared by probing and capture: the device must be listed, and MediaCapture
/// failures become ZenrizoErrors.
/// </summary>
internal static class WebcamSource
{
    /// <summary>Throws DeviceNotFound when the device is not among the listed cameras, before any capture opens.</summary>
    internal static void RequireDevice(IReadOnlyList<WebcamDescriptor> devices, string deviceId)
    {
        // Device ids are compared without case, as in WebcamEnumerator.
        if (!devices.Any(device => string.Equals(device.DeviceId, deviceId, StringComparison.OrdinalIgnoreCase)))
            throw new CameraCaptureException(ZenrizoError.Create(ErrorCode.DeviceNotFound));
    }

    /// <summary>
    /// Maps a MediaCapture failure by exception type and HRESULT. The technical detail carries only
    /// those two, never the message, which may hold device names or paths.
    /// </summary>
    internal static ZenrizoError MapException(Exception exception)
    {
        ErrorCode code = exception switch
        {
            UnauthorizedAccessException => ErrorCode.Authorization,
            TimeoutException => ErrorCode.Timeout,
            OutOfMemoryException => ErrorCode.ResourceExhausted,
            _ => unchecked((uint)exception.HResult) switch
            {
                0x80070005 /* E_ACCESSDENIED */ or 0xC00DB798 /* MF_E_CAMERA_PRIVACY_NOT_ALLOWED */ => ErrorCode.Authorization,
                0xC00DABE0 /* MF_E_NO_CAPTURE_DEVICES_AVAILABLE */ or 0xC00D3EA2 /* MF_E_VIDEO_RECORDING_DEVICE_INVALIDATED */
                    or 0x80070002 /* ERROR_FILE_NOT_FOUND */ or 0x8007048F /* ERROR_DEVICE_NOT_CONNECTED */
                    or 0x80070651 /* ERROR_DEVICE_REMOVED */ => ErrorCode.DeviceNotFound,
                0xC00D3704 /* MF_E_HW_MFT_FAILED_START_STREAMING */ or 0xC00D3EA3 /* MF_E_VIDEO_RECORDING_DEVICE_PREEMPTED */
                    or 0xC00D4E24 /* MF_E_VIDEO_DEVICE_LOCKED */ or 0x80070020 /* ERROR_SHARING_VIOLATION */ => ErrorCode.DeviceInUse,
                0x8007001F /* ERROR_GEN_FAILURE */ or 0x800701E3 /* ERROR_DEVICE_HARDWARE_ERROR */ => ErrorCode.Hardware,
                0x800705B4 /* ERROR_TIMEOUT */ => ErrorCode.Timeout,
                // Anything unrecognised stays retryable, so a shared-mode probe still tries
                // exclusive control.
                _ => ErrorCode.ResourceExhausted
            }
        };
        return ZenrizoError.Create(code, $"{exception.GetType().Name}, HRESULT {exception.HResult:X8}");
    }
}
