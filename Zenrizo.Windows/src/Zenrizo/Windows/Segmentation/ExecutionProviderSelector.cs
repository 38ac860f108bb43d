/*
 * Creates an ONNX Runtime inference session, trying DirectML first unless ForceCpu is set and
 * falling back to CPU when the DirectML attempt fails for provider reasons. IsProviderFailure
 * decides which failures fall back: model-load ORT errors and other exception types propagate
 * unchanged. RequireDirectML turns even a provider failure into a rethrow. A fallback logs a
 * DirectMlUnavailable warning and attaches it to the returned SelectedSession, while CreateOptions
 * builds the provider-specific SessionOptions that CreateSession disposes after use.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.ML.OnnxRuntime;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Segmentation;
using Microsoft.Extensions.Logging;

namespace Zenrizo.Windows.Segmentation;

/// <summary>
/// Immutable execution-provider configuration for diagnostics and inference.
/// </summary>
internal sealed record ExecutionProviderOptions(
    int? AdapterIndex = null, bool ForceCpu = false, bool RequireDirectML = false);

/// <summary>The selected session and any provider warning.</summary>
internal sealed record SelectedSession(
    InferenceSession Session,
    string ProviderName,
    ZenrizoError? Warning,
    InferenceDevice Device = default);

/// <summary>
/// Creates ONNX sessions that never fail because optional acceleration is absent.
/// </summary>
internal sealed class ExecutionProviderSelector
{
    private readonly ExecutionProviderOptions options;
    private readonly ILogger<ExecutionProviderSelector> logger;

    /// <summary>Initializes the selector.</summary>
    public ExecutionProviderSelector(
        ExecutionProviderOptions options,
        ILogger<ExecutionProviderSelector> logger)
    { this.options = options; this.logger = logger; }

    /// <summary>
    /// Stays null when no adapter was configured, even though sessions then use adapter 0.
    /// </summary>
    internal int? AdapterIndex => options.AdapterIndex;

    /// <summary>Returns DirectML when possible, otherwise an optimized CPU session.</summary>
    internal SelectedSession CreateSession(string modelPath)
    {
        ZenrizoError? warning = null;
        if (!options.ForceCpu)
        {
            try
            {
                using var directMl = CreateOptions(true);
                // The adapter is described before the session is built; the index defaults to 0,
                // the same value CreateOptions passes to DirectML.
                var device = DescribeDevice(options.AdapterIndex ?? 0);
                var session = new InferenceSession(modelPath, directMl);
                logger.LogInformation(
                    "Segmentation execution provider DirectML adapter {Adapter}",
                    options.AdapterIndex ?? 0);
                return new SelectedSession(session, "DirectML", null, device);
            }
            catch (Exception error) when (IsProviderFailure(error))
            {
                // The bare throw rethrows the original exception with its stack intact.
                if (options.RequireDirectML) throw;
                warning = ErrorCatalog.Create(ErrorCode.DirectMlUnavailable,
                    SegmentationDiagnostics.Describe(error));
                logger.LogWarning(
                    "Segmentation provider unavailable: {ErrorCode}; {Detail}; CPU fallback",
                    warning.Code, warning.TechnicalDetail);
            }
        }
        // Reached after ForceCpu or a tolerated provider failure; the CPU session carries the
        // warning, if any, and the default InferenceDevice.
        using var cpu = CreateOptions(false);
        return new SelectedSession(
            new InferenceSession(modelPath, cpu), "CPU", warning);
    }

    internal static bool IsProviderFailure(Exception error)
    {
        if (error is OnnxRuntimeException ort)
        {
            var category = SegmentationDiagnostics.OrtErrorCategory(ort);
            // These categories mean the model itself could not load, which a CPU session would hit
            // too, so they return false and propagate; any other ORT category counts as a provider
            // failure.
            return category is not ("NoSuchFile" or "NoModel" or "InvalidProtobuf" or
                "InvalidGraph" or "ModelLoadCanceled");
        }
        // Missing native libraries or exports also count as provider failures; every other
        // exception type returns false.
        return error is DllNotFoundException or EntryPointNotFoundException;
    }

    private static InferenceDevice DescribeDevice(int index)
    {
        try
        {
            // An index with no matching adapter yields a null description and LUID rather than an
            // error, and a COMException during enumeration gives the same empty description.
            var adapter = GraphicsAdapterDiscovery.Enumerate()
                .FirstOrDefault(candidate => candidate.Index == index);
            return new InferenceDevice(
                index, adapter?.Description, adapter?.AdapterLuid);
        }
        catch (COMException)
        {
            return new InferenceDevice(index, null, null);
        }
    }

    internal SessionOptions CreateOptions(bool directMl)
    {
        var options = new SessionOptions { GraphOptimizationLevel = GraphOptimizationLevel.ORT_ENABLE_ALL };
        try
        {
            if (directMl)
            {
                // ONNX Runtime forbids memory patterns under DirectML.
                options.EnableMemoryPattern = false;
                options.ExecutionMode = ExecutionMode.ORT_SEQUENTIAL;
                options.AppendExecutionProvider_DML(this.options.AdapterIndex ?? 0);
            }
            else
            {
                // CPU sessions are limited to two threads inside each operator.
                options.IntraOpNumThreads = 2;
            }
            // Ownership passes to the caller, which disposes the options through using once the
            // session is built.
            return options;
        }
        catch
        {
            // SessionOptions owns unmanaged options; ownership transfers only on success.
            options.Dispose();
            throw;
        }
    }
}
