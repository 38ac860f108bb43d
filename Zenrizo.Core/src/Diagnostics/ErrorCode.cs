/*
 * Lists the 24 errors the program can report, with implicit values 0 to 23. ErrorCatalog holds one
 * message entry per member, and ErrorCatalog.Category assigns each member an ErrorCategory; both
 * throw for any other value.
 */
namespace Zenrizo.Core.Diagnostics;

/// <summary>Every error the program reports; ErrorCatalog holds one entry per member.</summary>
internal enum ErrorCode
{
    ProcessingFailed,
    BlurFailed,
    SettingsMigrated,
    SettingsCorrupt,
    SegmentationInitializationFailed,
    SegmentationInferenceFailed,
    DirectMlUnavailable,
    DeviceNotFound,
    DeviceInUse,
    Authorization,
    Hardware,
    ResourceExhausted,
    Timeout,
    ShortcutConflict,
    UnsupportedVideoFormat,
    ImageDecode,
    VideoCreateFailed,
    MediaNotFound,
    VideoReadFailed,
    BackgroundTooLargeOrUnsupportedFormat,
    UnsupportedFeature,
    DependencyMissing,
    RegistrationStale,
    BackendUnavailable
}
