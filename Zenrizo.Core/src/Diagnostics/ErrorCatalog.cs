/*
 * Maps each error code to the message shown to the user and the recovery actions offered, and
 * sorts codes into broad categories. Create is the entry point: it looks the code up through Get,
 * picks the named or unnamed message from the first argument, formats it with the current culture,
 * and wraps the message, technical detail and actions in a ZenrizoError. The entry table and the
 * Category switch each cover all 24 ErrorCode members. A new member therefore needs both an entry
 * and a switch arm, or Get and Category throw for it.
 */
using System.Globalization;

namespace Zenrizo.Core.Diagnostics;

/// <summary>
/// The user message and recovery actions of every <see cref="ErrorCode"/>. Argument 0 of a message
/// that names a file is the file name; without one the entry's unnamed message is used.
/// </summary>
internal static class ErrorCatalog
{
    /// <summary>
    /// Built once when the class is first used, and only read after that. Entries for file-related
    /// codes take a third argument, the unnamed message, which is used when no file name is given.
    /// The other entries leave it null, so their message is always used. Messages containing {0} go
    /// through string.Format whenever arguments are passed, so a literal brace added to such text
    /// would need doubling.
    /// </summary>
    private static readonly Dictionary<ErrorCode, ErrorCatalogEntry> Entries = new()
    {
        [ErrorCode.ProcessingFailed] = new(
            "Video processing stopped after repeated failures.",
            [RecoveryAction.Retry, RecoveryAction.LowerQuality]),
        [ErrorCode.BlurFailed] = new(
            "The background could not be blurred.",
            [RecoveryAction.Retry, RecoveryAction.ChooseAnotherBackground]),
        [ErrorCode.SettingsMigrated] = new(
            "Your settings were updated from an earlier version.",
            []),
        [ErrorCode.SettingsCorrupt] = new(
            "Your settings could not be read, so the defaults are in use.",
            [RecoveryAction.ReviewSettings]),
        [ErrorCode.SegmentationInitializationFailed] = new(
            "Person detection could not start.",
            [RecoveryAction.Retry, RecoveryAction.UseCpuProcessing, RecoveryAction.ReinstallApplication]),
        [ErrorCode.SegmentationInferenceFailed] = new(
            "Person detection failed on a frame.",
            [RecoveryAction.Retry, RecoveryAction.UseCpuProcessing]),
        [ErrorCode.DirectMlUnavailable] = new(
            "The graphics card cannot run person detection, so the processor is used instead.",
            [RecoveryAction.UseCpuProcessing]),
        [ErrorCode.DeviceNotFound] = new(
            "The camera was not found.",
            [RecoveryAction.ChooseAnotherCamera, RecoveryAction.Retry]),
        [ErrorCode.DeviceInUse] = new(
            "The camera is in use by another application.",
            [RecoveryAction.CloseOtherApplications, RecoveryAction.Retry]),
        [ErrorCode.Authorization] = new(
            "Access to the camera was denied.",
            [RecoveryAction.GrantCameraPermission, RecoveryAction.Retry]),
        [ErrorCode.Hardware] = new(
            "The camera reported a hardware failure.",
            [RecoveryAction.Retry, RecoveryAction.ChooseAnotherCamera]),
        [ErrorCode.ResourceExhausted] = new(
            "The system is out of resources for the camera.",
            [RecoveryAction.CloseOtherApplications, RecoveryAction.Retry]),
        [ErrorCode.Timeout] = new(
            "The camera did not respond in time.",
            [RecoveryAction.Retry, RecoveryAction.ChooseAnotherCamera]),
        [ErrorCode.ShortcutConflict] = new(
            "The keyboard shortcut is already used by another application.",
            [RecoveryAction.ChooseAnotherShortcut]),
        [ErrorCode.UnsupportedVideoFormat] = new(
            "The video \"{0}\" has a format that is not supported.",
            [RecoveryAction.ChooseAnotherFile],
            "The video has a format that is not supported."),
        [ErrorCode.ImageDecode] = new(
            "The file \"{0}\" could not be read as a background.",
            [RecoveryAction.ChooseAnotherFile],
            "The file could not be read as a background."),
        [ErrorCode.VideoCreateFailed] = new(
            "The video \"{0}\" could not be opened.",
            [RecoveryAction.Retry, RecoveryAction.ChooseAnotherFile],
            "The video could not be opened."),
        [ErrorCode.MediaNotFound] = new(
            "The file \"{0}\" was not found.",
            [RecoveryAction.ChooseAnotherFile],
            "The background file was not found."),
        [ErrorCode.VideoReadFailed] = new(
            "The video \"{0}\" could not be read.",
            [RecoveryAction.Retry, RecoveryAction.ChooseAnotherFile],
            "The video could not be read."),
        [ErrorCode.BackgroundTooLargeOrUnsupportedFormat] = new(
            "The file \"{0}\" is too large or in a format that is not supported.",
            [RecoveryAction.ChooseAnotherFile],
            "The background file is too large or in a format that is not supported."),
        [ErrorCode.UnsupportedFeature] = new(
            "This version of Windows does not support this virtual camera.",
            [RecoveryAction.ChooseAnotherBackend]),
        [ErrorCode.DependencyMissing] = new(
            "A component of the virtual camera is missing.",
            [RecoveryAction.ReinstallApplication]),
        [ErrorCode.RegistrationStale] = new(
            "The virtual camera registration belongs to another installation.",
            [RecoveryAction.RepairRegistration, RecoveryAction.ReinstallApplication]),
        [ErrorCode.BackendUnavailable] = new(
            "The virtual camera could not be started.",
            [RecoveryAction.Retry, RecoveryAction.ChooseAnotherBackend]),
    };

    /// <summary>
    /// Throws ArgumentOutOfRangeException rather than KeyNotFoundException for a code with no
    /// entry. Since every member has an entry, that can only be an integer cast to ErrorCode
    /// outside its members.
    /// </summary>
    internal static ErrorCatalogEntry Get(ErrorCode code) =>
        Entries.TryGetValue(code, out ErrorCatalogEntry? entry)
            ? entry
            : throw new ArgumentOutOfRangeException(nameof(code), code, "Unknown error code.");

    /// <summary>
    /// Formats the entry's message with <paramref name="arguments"/>; a missing or null first
    /// argument selects the unnamed message when the entry has one.
    /// </summary>
    internal static ZenrizoError Create(
        ErrorCode code,
        string? technicalDetail = null,
        params object?[]? arguments)
    {
        // Get runs first, so an unknown code throws before any formatting happens.
        ErrorCatalogEntry entry = Get(code);
        // There are three cases. An entry with an unnamed message and no usable first argument (a
        // null array, an empty array or a null first element) gets the unnamed text. Otherwise any
        // arguments are formatted into Message, and with none, Message is used as it stands. For
        // example, Create(ErrorCode.MediaNotFound, null, "beach.jpg") gives: The file "beach.jpg"
        // was not found. Create(ErrorCode.MediaNotFound) gives: The background file was not found.
        // For Timeout, which has no placeholder, extra arguments leave the text unchanged.
        string message = entry.UnnamedMessage is not null && (arguments is not { Length: > 0 } || arguments[0] is null)
            ? entry.UnnamedMessage
            : arguments is { Length: > 0 }
                ? string.Format(CultureInfo.CurrentCulture, entry.Message, arguments)
                : entry.Message;
        // A null technical detail becomes an empty string, so errors made here carry an empty
        // string rather than null.
        return new ZenrizoError(code, message, technicalDetail ?? string.Empty, entry.RecoveryActions);
    }

    /// <summary>
    /// This is an extension method, so callers write code.Category(). Each of the 24 members falls
    /// in exactly one arm, and the discard arm throws like Get for values outside the enum. For
    /// example, DependencyMissing maps to Environment, while the other virtual-camera codes
    /// UnsupportedFeature, RegistrationStale and BackendUnavailable map to Output.
    /// </summary>
    internal static ErrorCategory Category(this ErrorCode code) => code switch
    {
        ErrorCode.SettingsMigrated => ErrorCategory.Information,
        ErrorCode.SettingsCorrupt or ErrorCode.ShortcutConflict => ErrorCategory.Settings,
        ErrorCode.DeviceNotFound or ErrorCode.DeviceInUse or ErrorCode.Authorization
            or ErrorCode.Hardware or ErrorCode.ResourceExhausted or ErrorCode.Timeout => ErrorCategory.Camera,
        ErrorCode.ProcessingFailed or ErrorCode.BlurFailed or ErrorCode.SegmentationInitializationFailed
            or ErrorCode.SegmentationInferenceFailed or ErrorCode.DirectMlUnavailable => ErrorCategory.Processing,
        ErrorCode.UnsupportedVideoFormat or ErrorCode.ImageDecode or ErrorCode.VideoCreateFailed
            or ErrorCode.MediaNotFound or ErrorCode.VideoReadFailed
            or ErrorCode.BackgroundTooLargeOrUnsupportedFormat => ErrorCategory.Media,
        ErrorCode.UnsupportedFeature or ErrorCode.RegistrationStale or ErrorCode.BackendUnavailable => ErrorCategory.Output,
        ErrorCode.DependencyMissing => ErrorCategory.Environment,
        _ => throw new ArgumentOutOfRangeException(nameof(code), code, "Unknown error code.")
    };
}
