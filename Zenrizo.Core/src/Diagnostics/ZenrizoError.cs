/*
 * Defines immutable records for an error, carrying a code, user and technical text and recovery
 * actions, and for an operating benchmark's settings snapshot and result. The benchmark record can
 * embed that snapshot, so a measurement carries the settings it ran under.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Segmentation;
using Zenrizo.Core.Settings;

namespace Zenrizo.Core.Diagnostics;

internal sealed record ZenrizoError(
    ErrorCode Code,
    string UserMessage,
    string TechnicalDetail,
    IReadOnlyList<RecoveryAction> RecoveryActions)
{
    /// <summary>
    /// Computed from Code on every read rather than stored, so it cannot disagree with the code.
    /// </summary>
    internal ErrorCategory Category => Code.Category();

    /// <summary>
    /// Builds the error through ErrorCatalog, passing the arguments on as given; technicalDetail
    /// may stay null.
    /// </summary>
    internal static ZenrizoError Create(
        ErrorCode code,
        string? technicalDetail = null,
        params object[] arguments) =>
        ErrorCatalog.Create(code, technicalDetail, arguments);
}

internal sealed record OperatingBenchmarkContext(
    BackgroundMode Background,
    int BlurStrength,
    ScalingMode Scaling,
    bool OutputMirror,
    SettingsRectangle? Crop,
    int Brightness,
    int Contrast,
    bool VideoLoop,
    string SolidColour,
    InferenceTier Tier,
    InferencePreference Inference,
    CompositionPreference Composition,
    int? AdapterIndex,
    string? MediaIdentity = null);

/// <summary>
/// Native and remote delivery evidence default to NotMeasured, and RecommendedOutput and Context
/// stay null unless given.
/// </summary>
internal sealed record OperatingBenchmarkRecord(
    string DeviceId,
    ColorCaptureMode Capture,
    OutputProfile Output,
    DateTimeOffset MeasuredUtc,
    string ConfigurationFingerprint,
    string BuildIdentity,
    string ModelIdentity,
    PipelineMeasurementResult Measurement,
    bool Publishing,
    OutputProfile? RecommendedOutput = null,
    BenchmarkDeliveryEvidence NativeDelivery = BenchmarkDeliveryEvidence.NotMeasured,
    BenchmarkDeliveryEvidence RemoteDelivery = BenchmarkDeliveryEvidence.NotMeasured,
    OperatingBenchmarkContext? Context = null);
