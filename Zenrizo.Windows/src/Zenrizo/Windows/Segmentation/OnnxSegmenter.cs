/*
 * Runs an ONNX person-segmentation model on captured frames and writes the resulting mask into a
 * PersonMask. Initialize must run first: it creates the session through the provider selector,
 * checks the tensor metadata against the model descriptor, and allocates pinned float buffers that
 * are wrapped as OrtValues, so every run reuses the same memory. TrySegment resizes each BGRA
 * frame to model size and normalizes it into the input tensor. It then runs the model with IO
 * binding, turns the foreground channel into byte confidence, scales that up to frame size, and
 * passes it to the post-processor. ReusePreviousMask only repeats post-processing on the prior
 * result. SegmentationDiagnostics reduces exceptions to short type, HRESULT and ONNX Runtime
 * error-code strings.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Segmentation;
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;
using Microsoft.Extensions.Logging;
using SkiaSharp;

namespace Zenrizo.Windows.Segmentation;

/// <summary>
/// Every frame and mask passed in must be exactly width by height. A non-null modelPath replaces
/// the path the catalogue would resolve for the descriptor.
/// </summary>
internal sealed class OnnxSegmenter(
    int width,
    int height,
    ExecutionProviderSelector providers,
    ILogger<OnnxSegmenter> logger,
    ModelDescriptor? descriptor = null,
    string? modelPath = null) : ISegmenter
{
    private readonly ModelDescriptor model = descriptor ?? ModelCatalog.Bundled;
    private InferenceSession? session;
    private OrtIoBinding? binding;
    private CachedInputBinding? inputBinding;
    private OrtValue? inputValue;
    private OrtValue? outputValue;
    private RunOptions? runOptions;
    /// <summary>
    /// These start empty and become pinned arrays in Initialize. Pinning keeps their addresses
    /// fixed, which matters because the OrtValues wrap this memory directly.
    /// </summary>
    private float[] input = [], output = [];
    private byte[] confidence = [];
    private SKBitmap? sourceBitmap, modelBitmap;
    private SKPixmap? sourcePixmap, modelPixmap;
    /// <summary>
    /// Caches up to five pixmap views over distinct PixelBuffers, so recurring buffers are scaled
    /// in place. A sixth distinct buffer falls back to a copy into sourceBitmap.
    /// </summary>
    private readonly PixelBufferView?[] capturedViews = new PixelBufferView?[5];
    private BilinearMaskResizer? maskResizer;
    private MaskPostProcessor? postProcessor;
    private bool disposed, hasPrevious;
    /// <summary>
    /// Counts every inference failure for the life of the instance; it is used only to thin out
    /// warning logs.
    /// </summary>
    private long failures;
    public string ExecutionProviderName { get; private set; } = "Unknown";
    public InferenceDevice Device { get; private set; }
    internal ZenrizoError? ProviderWarning { get; private set; }
    internal ZenrizoError? LastError { get; private set; }
    internal long LastInferenceTicks { get; private set; }
    internal long LastPostProcessingTicks { get; private set; }
    public SegmentTiming? LastTiming { get; private set; }

    public void Initialize(InferenceTier tier)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        if (session is not null) throw new InvalidOperationException("Segmenter is already initialized.");
        try
        {
            var created = providers.CreateSession(modelPath ?? ModelCatalog.Resolve(model));
            session = created.Session;
            ExecutionProviderName = created.ProviderName;
            ProviderWarning = created.Warning;
            Device = created.Device;
            // Validation runs before any allocation, so a mismatched model fails before buffers
            // are sized from the descriptor.
            ValidateMetadata();
            // Checked arithmetic turns an oversized descriptor into an OverflowException, which
            // the catch below reports as an initialization failure. Example: a 256x256 input needs
            // 196608 floats.
            input = GC.AllocateArray<float>(checked(model.InputWidth * model.InputHeight * 3), pinned: true);
            output = GC.AllocateArray<float>(checked(model.OutputWidth * model.OutputHeight * model.OutputChannels), pinned: true);
            // One byte per output pixel, holding only the foreground channel.
            confidence = new byte[checked(model.OutputWidth * model.OutputHeight)];
            inputValue = OrtValue.CreateTensorValueFromMemory(input, model.InputShape);
            outputValue = OrtValue.CreateTensorValueFromMemory(output, model.OutputShape);
            binding = session.CreateIoBinding();
            // The output is bound once here; the input is rebound through inputBinding on each
            // frame.
            binding.BindOutput(model.OutputName, outputValue);
            runOptions = new RunOptions();
            inputBinding = new(session, binding!, inputValue!, model.InputName);
            modelBitmap = new(model.InputWidth, model.InputHeight, SKColorType.Bgra8888, SKAlphaType.Unpremul);
            sourceBitmap = new(width, height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
            sourcePixmap = sourceBitmap.PeekPixels();
            modelPixmap = modelBitmap.PeekPixels();
            maskResizer = new(
                model.OutputWidth,
                model.OutputHeight,
                width,
                height);
            postProcessor = new(width, height);
            postProcessor.Reset();
        }
        catch (Exception exception)
        {
            // Release frees whatever was created before the failure and leaves session null, so
            // Initialize can be called again.
            Release();
            LastError = ErrorCatalog.Create(ErrorCode.SegmentationInitializationFailed, SegmentationDiagnostics.Describe(exception));
            logger.LogError("Segmentation initialization failed: {ErrorCode}; {Detail}", LastError.Code, LastError.TechnicalDetail);
            throw new SegmentationException(LastError, exception);
        }
    }

    private void ValidateMetadata()
    {
        // Fails if either tensor name is missing, if either element type is not float, or if
        // either shape differs from the descriptor.
        if (!session!.InputMetadata.TryGetValue(model.InputName, out var inputMetadata) ||
            !session.OutputMetadata.TryGetValue(model.OutputName, out var outputMetadata) ||
            inputMetadata.ElementType != typeof(float) ||
            outputMetadata.ElementType != typeof(float) ||
            !Matches(inputMetadata.Dimensions, model.InputShape) ||
            !Matches(outputMetadata.Dimensions, model.OutputShape))
            throw new InvalidDataException("Model tensors do not match the catalogue descriptor.");
    }

    /// <summary>
    /// A non-positive dimension counts as dynamic and matches anything, but the ranks must be
    /// equal. Example: the model reports [-1,3,256,256] and the descriptor [1,3,256,256]; this
    /// returns true.
    /// </summary>
    private static bool Matches(int[] dimensions, long[] shape)
    {
        if (dimensions.Length != shape.Length) return false;
        for (var i = 0; i < shape.Length; i++)
            if (dimensions[i] > 0 && dimensions[i] != shape[i]) return false;
        return true;
    }

    public void SetTier(InferenceTier tier) => ObjectDisposedException.ThrowIf(disposed, this);

    public SegmentResult TrySegment(CapturedFrame frame, PersonMask destination)
    {
        // A missing or disposed session is fatal. A size mismatch is transient, so the caller can
        // retry with a correctly sized frame.
        if (disposed || session is null) return SegmentResult.FatalFailure;
        if (!CorrectSize(frame, destination)) return SegmentResult.TransientFailure;
        try
        {
            var preprocessStart = Stopwatch.GetTimestamp();
            Preprocess(frame);
            var inferenceStart = Stopwatch.GetTimestamp();
            inputBinding!.Bind();
            session.RunWithBinding(runOptions!, binding!);
            LastInferenceTicks = Stopwatch.GetTimestamp() - inferenceStart;
            var conversionStart = Stopwatch.GetTimestamp();
            ConvertOutput(destination.Raw.Span);
            var conversionEnd = Stopwatch.GetTimestamp();
            // The post-processor reads the upscaled raw mask and writes the final mask and its
            // statistics.
            destination.Statistics = postProcessor!.Process(destination.Raw.Span, destination.Final.Span);
            LastPostProcessingTicks = Stopwatch.GetTimestamp() - conversionEnd;
            // The third value is measured from conversionStart, so it covers both conversion and
            // post-processing. Conversion alone is reported separately below.
            LastTiming = new(
                Stopwatch.GetElapsedTime(preprocessStart, inferenceStart),
                TimeSpan.FromSeconds(LastInferenceTicks / (double)Stopwatch.Frequency),
                Stopwatch.GetElapsedTime(conversionStart),
                false)
            {
                Conversion = Stopwatch.GetElapsedTime(conversionStart, conversionEnd),
                MaskPrepare = Stopwatch.GetElapsedTime(0, postProcessor.LastPrepareTicks),
                MaskFeather = Stopwatch.GetElapsedTime(0, postProcessor.LastFeatherTicks),
                MaskBandRows = postProcessor.LastBandRows
            };
            // Once set, ReusePreviousMask is allowed to succeed.
            hasPrevious = true;
            LastError = null;
            return SegmentResult.Success;
        }
        catch (Exception exception) when (exception is OnnxRuntimeException or InvalidOperationException or ExternalException)
        {
            LastError = ErrorCatalog.Create(ErrorCode.SegmentationInferenceFailed, SegmentationDiagnostics.Describe(exception));
            // Logs the first failure and every hundredth one after it: failure counts 1, 101, 201
            // and so on.
            if (++failures % 100 == 1)
                logger.LogWarning("Segmentation failed: {ErrorCode}; {Detail}", LastError.Code, LastError.TechnicalDetail);
            // A frame whose own buffer was already closed fails only that frame.
            return IsFatal(exception.Message) && (exception as ObjectDisposedException)?.ObjectName != typeof(PixelBuffer).FullName
                ? SegmentResult.FatalFailure : SegmentResult.TransientFailure;
        }
    }

    /// <summary>
    /// Classifies by case-insensitive substring search of the message for device removal or reset
    /// text, the listed codes, an unusable session, or disposal.
    /// </summary>
    internal static bool IsFatal(string message) =>
        message.Contains("device removed", StringComparison.OrdinalIgnoreCase) ||
        message.Contains("DXGI_ERROR_DEVICE_REMOVED", StringComparison.OrdinalIgnoreCase) ||
        message.Contains("DXGI_ERROR_DEVICE_RESET", StringComparison.OrdinalIgnoreCase) ||
        message.Contains("0x887A0005", StringComparison.OrdinalIgnoreCase) ||
        message.Contains("0x887A0006", StringComparison.OrdinalIgnoreCase) ||
        message.Contains("0x887A0007", StringComparison.OrdinalIgnoreCase) ||
        message.Contains("session is unusable", StringComparison.OrdinalIgnoreCase) ||
        message.Contains("disposed", StringComparison.OrdinalIgnoreCase);

    private bool CorrectSize(CapturedFrame frame, PersonMask mask) =>
        frame.Width == width && frame.Height == height && mask.Width == width && mask.Height == height;

    private unsafe void Preprocess(CapturedFrame frame)
    {
        // Bilinear scaling without mipmaps into the model-sized bitmap. A false return becomes an
        // InvalidOperationException, which TrySegment reports as a transient failure.
        if (!SourcePixmap(frame.Pixels).ScalePixels(modelPixmap!, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None)))
            throw new InvalidOperationException("Preprocessing resize failed.");
        // Reads the scaled BGRA pixels in place, four bytes per pixel.
        var pixels = new ReadOnlySpan<byte>((void*)modelBitmap!.GetPixels(), checked(model.InputWidth * model.InputHeight * 4));
        var pixelCount = model.InputWidth * model.InputHeight;
        // In BGRA memory, byte 0 is blue and byte 2 is red. For an Rgb model the first tensor
        // channel reads byte 2; otherwise it reads byte 0, and the third channel reads the other
        // one.
        var redOffset = model.Channels == ModelChannelOrder.Rgb ? 2 : 0;
        var blueOffset = 2 - redOffset;
        // Each channel value is byte * scale - mean. Example: with scale 1/255 and mean 0, a byte
        // of 255 gives 1.0.
        var scale = model.Scale;
        var mean = model.Mean;
        if (model.InputLayout == ModelTensorLayout.Nchw)
        {
            // Planar NCHW: three consecutive planes, each pixelCount long, starting at 0, N and
            // 2N.
            var red = 0; var green = pixelCount; var blue = pixelCount * 2;
            for (var i = 0; i < pixelCount; i++, red++, green++, blue++)
            {
                var p = i * 4; input[red] = (pixels[p + redOffset] * scale) - mean;
                input[green] = (pixels[p + 1] * scale) - mean;
                input[blue] = (pixels[p + blueOffset] * scale) - mean;
            }
        }
        else
        {
            // Interleaved NHWC: three floats per pixel, starting at i * 3.
            for (var i = 0; i < pixelCount; i++)
            {
                var p = i * 4; var o = i * 3;
                input[o] = (pixels[p + redOffset] * scale) - mean;
                input[o + 1] = (pixels[p + 1] * scale) - mean;
                input[o + 2] = (pixels[p + blueOffset] * scale) - mean;
            }
        }
    }

    private unsafe SKPixmap SourcePixmap(PixelBuffer pixels)
    {
        // ThrowIf names the exception after the buffer's type. TrySegment compares that name so
        // that a closed frame buffer fails only as transient.
        ObjectDisposedException.ThrowIf(pixels.Handle.IsClosed, pixels);
        for (var i = 0; i < capturedViews.Length; i++)
        {
            var cached = capturedViews[i];
            // Slots fill in order, so the first empty slot means no later slot can hold this
            // buffer, and a new view is stored there.
            if (cached is not null && ReferenceEquals(cached.Pixels, pixels)) return cached.Pixmap;
            if (cached is null) return (capturedViews[i] = new(pixels, width, height, SKColorType.Bgra8888)).Pixmap;
        }
        // Every slot is taken by other buffers, so the frame is copied into the owned source
        // bitmap.
        pixels.Span.CopyTo(new((void*)sourceBitmap!.GetPixels(), pixels.Length));
        return sourcePixmap!;
    }

    private void ConvertOutput(Span<byte> raw)
    {
        for (int i = 0, count = confidence.Length; i < count; i++)
        {
            // For NHWC, channels are interleaved. Example: with 2 channels and foreground channel
            // 1, pixel 5 is at index 11. For NCHW, the foreground plane starts at
            // ForegroundChannel * count.
            var index = model.OutputLayout == ModelTensorLayout.Nhwc
                ? i * model.OutputChannels + model.ForegroundChannel
                : model.ForegroundChannel * count + i;
            var value = output[index];
            // A non-finite value throws InvalidOperationException and fails the frame as
            // transient.
            if (!float.IsFinite(value)) throw new InvalidOperationException("Model confidence is non-finite.");
            // Logits go through a sigmoid; probabilities are used as they are. Example: a logit of
            // 0 gives 0.5, then 127.5, which rounds to even as 128.
            if (model.Interpretation == OutputInterpretation.Logits) value = 1f / (1f + MathF.Exp(-value));
            confidence[i] = (byte)Math.Clamp((int)MathF.Round(value * 255f, MidpointRounding.ToEven), 0, 255);
        }
        // Upscales the model-resolution confidence bytes to frame size in the raw mask.
        maskResizer!.Resize(confidence, raw);
    }

    public SegmentResult ReusePreviousMask(CapturedFrame frame, PersonMask destination)
    {
        if (disposed || session is null) return SegmentResult.FatalFailure;
        // Requires at least one earlier successful TrySegment and a correctly sized frame and
        // mask.
        if (!hasPrevious || !CorrectSize(frame, destination)) return SegmentResult.TransientFailure;
        var start = Stopwatch.GetTimestamp();
        destination.Statistics = postProcessor!.ReusePrevious(destination.Raw.Span, destination.Final.Span);
        // Preprocessing and inference are zero, and the final flag marks the mask as reused.
        LastTiming = new(TimeSpan.Zero, TimeSpan.Zero, Stopwatch.GetElapsedTime(start), true)
        {
            MaskPrepare = Stopwatch.GetElapsedTime(0, postProcessor.LastPrepareTicks),
            MaskFeather = Stopwatch.GetElapsedTime(0, postProcessor.LastFeatherTicks),
            MaskBandRows = postProcessor.LastBandRows
        };
        return SegmentResult.Success;
    }

    /// <summary>
    /// Idempotent: only the first call releases resources.
    /// </summary>
    public void Dispose() { if (!disposed) { disposed = true; Release(); } }

    private void Release()
    {
        inputBinding = null;
        // Pixmaps are disposed before the bitmaps whose pixels they reference. Release also backs
        // the initialization-failure path, so every field may still be null.
        for (var i = 0; i < capturedViews.Length; i++) { capturedViews[i]?.Dispose(); capturedViews[i] = null; }
        sourcePixmap?.Dispose(); sourcePixmap = null;
        modelPixmap?.Dispose(); modelPixmap = null;
        sourceBitmap?.Dispose(); sourceBitmap = null;
        binding?.Dispose(); binding = null;
        inputValue?.Dispose(); inputValue = null;
        outputValue?.Dispose(); outputValue = null;
        runOptions?.Dispose(); runOptions = null;
        session?.Dispose(); session = null;
        modelBitmap?.Dispose(); modelBitmap = null;
        maskResizer = null;
    }
}

internal static class SegmentationDiagnostics
{
    internal static string Describe(Exception error)
    {
        var category = OrtErrorCategory(error);
        // Produces something like "type=InvalidOperationException; HRESULT=0x" followed by eight
        // uppercase hex digits. The message text itself is left out.
        var result = $"type={error.GetType().Name}; HRESULT=0x{error.HResult:X8}";
        return category is null ? result : $"{result}; ORT={category}";
    }

    internal static string? OrtErrorCategory(Exception error)
    {
        // Captures the token inside the first "[ErrorCode:...]" tag in the message. Example:
        // "[ErrorCode:Fail] ..." yields "Fail". With no tag, it returns null.
        var match = Regex.Match(
            error.Message,
            @"\[ErrorCode:([A-Za-z0-9_]+)\]",
            RegexOptions.CultureInvariant);
        return match.Success ? match.Groups[1].Value : null;
    }
}
