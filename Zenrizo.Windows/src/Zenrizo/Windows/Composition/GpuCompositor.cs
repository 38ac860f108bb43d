/*
 * Composes a captured frame, person mask and background into the output frame, on a Direct3D 12
 * device when one can be set up and on the CPU Compositor otherwise. The first Compose makes the
 * single attempt to build the device context and GPU resources. A fallible failure then, or a
 * later rendering failure, retires the GPU objects for good, switches Backend to Cpu and records
 * the reason. When the capture size differs from the profile, the GPU path gets copies scaled to
 * profile size, while the CPU path receives the original buffers. Compose, and any Dispose after
 * the first Compose, must run on one thread.
 */
using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;

namespace Zenrizo.Windows.Composition;

internal sealed class GpuCompositor : ICompositor, IDisposable
{
    private readonly OutputProfile profile;
    private readonly int adapterIndex;
    private readonly int captureWidth;
    private readonly int captureHeight;
    private FrameScaler? scaler;
    private CapturedFrame? scaledCapture;
    private PersonMask? scaledMask;
    private D3D12CompositionContext? context;
    private GpuCompositionResources? resources;
    private Compositor? cpu;
    /// <summary>
    /// Zero until the first Compose claims the calling thread; after that, VerifyOwner rejects
    /// every other thread.
    /// </summary>
    private int ownerThread;
    private bool attempted;
    /// <summary>
    /// Volatile, so a read of IsInitialized or Execution on another thread sees the owner's write.
    /// </summary>
    private volatile bool initialized;
    private bool disposed;
    private bool timingsEnabled;
    private readonly IGpuCompletionSource? completionSource;
    private readonly GpuSubmissionGuard submissionGuard;
    private readonly byte[][] shaderBytecodes;
    /// <summary>
    /// Set instead of shaderBytecodes when compilation fails with a fallible exception; the first
    /// Compose rethrows it as the inner exception and then falls back.
    /// </summary>
    private readonly Exception? shaderCompilationError;

    internal string AdapterDescription { get; private set; } = string.Empty;

    internal GpuCompositor(
        OutputProfile profile,
        int adapterIndex = 0,
        int? captureWidth = null,
        int? captureHeight = null,
        IGpuCompletionSource? completionSource = null,
        GpuSubmissionGuard? submissionGuard = null)
    {
        ArgumentNullException.ThrowIfNull(profile);
        ArgumentOutOfRangeException.ThrowIfNegative(adapterIndex);
        this.profile = profile;
        this.adapterIndex = adapterIndex;
        this.completionSource = completionSource;
        this.submissionGuard = submissionGuard ?? GpuSubmissionGuard.Process;
        this.captureWidth = captureWidth ?? profile.Width;
        this.captureHeight = captureHeight ?? profile.Height;
        try { shaderBytecodes = GpuCompositionShaders.Compile(); }
        catch (Exception ex) when (CanFallback(ex)) { shaderCompilationError = ex; }
        // The scaler and the profile-sized scratch frame and mask exist only when the capture size
        // differs from the output size.
        if (this.captureWidth != profile.Width || this.captureHeight != profile.Height)
        {
            scaler = new FrameScaler(this.captureWidth, this.captureHeight, profile);
            scaledCapture = new CapturedFrame(profile.Width, profile.Height);
            scaledMask = new PersonMask(profile.Width, profile.Height);
        }
    }

    internal CompositionBackend Backend { get; private set; }
    internal long BackgroundUploads => resources?.BackgroundUploads ?? 0;

    internal bool IsInitialized => initialized;

    internal bool TimingsEnabled
    {
        get => timingsEnabled;
        set
        {
            timingsEnabled = value;
            if (resources is not null) resources.TimingsEnabled = value;
        }
    }

    internal GpuCompositionTimings LastTimings =>
        resources?.LastTimings ?? default;

    internal CompositionFallbackReason FallbackReason { get; private set; }

    internal long AdapterLuid { get; private set; }

    /// <summary>
    /// Stays default until the first Compose has chosen a backend.
    /// </summary>
    public CompositionExecution Execution => !initialized ? default : new(
        Backend == CompositionBackend.Direct3D12
            ? CompositionEngine.Direct3D12 : CompositionEngine.Cpu,
        Backend == CompositionBackend.Direct3D12 ? AdapterDescription : null,
        FallbackReason switch
        {
            CompositionFallbackReason.DeviceUnavailable => CompositionFallback.DeviceUnavailable,
            CompositionFallbackReason.RenderingFailed => CompositionFallback.RenderingFailed,
            _ => CompositionFallback.None
        },
        Backend == CompositionBackend.Direct3D12 ? adapterIndex : null,
        Backend == CompositionBackend.Direct3D12 ? AdapterLuid : null);

    public void Compose(
        CapturedFrame captured,
        PersonMask mask,
        BackgroundFrame background,
        CompositionSettings settings,
        CompositedFrame destination)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        VerifyOwner();
        ArgumentNullException.ThrowIfNull(captured);
        ArgumentNullException.ThrowIfNull(mask);
        ArgumentNullException.ThrowIfNull(background);
        ArgumentNullException.ThrowIfNull(destination);
        // The mask must match the capture size, not the profile size; a blur background has no
        // pixels of its own, so only a prepared background is checked against the profile.
        if (captured.Width != captureWidth || captured.Height != captureHeight ||
            mask.Width != captureWidth || mask.Height != captureHeight ||
            destination.Profile != profile)
            throw new ArgumentException("Composition buffers differ from the configured dimensions.");
        if (!background.IsBlur && background.Profile != profile)
            throw new ArgumentException("Prepared background differs from the output profile.");
        ObjectDisposedException.ThrowIf(captured.Pixels.Handle.IsClosed, captured);
        ObjectDisposedException.ThrowIf(mask.Final.Handle.IsClosed, mask);
        ObjectDisposedException.ThrowIf(destination.Pixels.Handle.IsClosed, destination);
        if (!background.IsBlur)
            ObjectDisposedException.ThrowIf(background.Pixels.Handle.IsClosed, background);
        // The unsigned cast turns negative strengths into huge values, so one comparison rejects
        // anything outside 0 to 100.
        if ((uint)settings.BlurStrength > 100)
            throw new ArgumentOutOfRangeException(nameof(settings));

        // Only one GPU attempt is made per compositor; attempted is set before trying, so a
        // failure is never retried.
        if (!attempted)
        {
            attempted = true;
            try
            {
                submissionGuard.TryRetire();
                // A guard disabled by parked work throws here, and the catch turns that into a
                // DeviceUnavailable fallback.
                submissionGuard.VerifyAdmission();
                if (shaderCompilationError is not null)
                    throw new NotSupportedException("GPU shader initialization failed.", shaderCompilationError);
                context = D3D12CompositionContext.Create(adapterIndex);
                resources = new(profile, context, shaderBytecodes, completionSource, submissionGuard)
                {
                    TimingsEnabled = timingsEnabled
                };
                AdapterDescription = context.AdapterDescription;
                AdapterLuid = context.AdapterLuid;
                Backend = CompositionBackend.Direct3D12;
            }
            catch (Exception ex) when (CanFallback(ex))
            {
                FallBack(CompositionFallbackReason.DeviceUnavailable);
            }
            // Set whether the GPU path or the CPU path was chosen.
            initialized = true;
        }
        if (resources is not null)
        {
            var composedCapture = captured;
            var composedMask = mask;
            if (scaler is not null)
            {
                scaler.Scale(captured.Pixels.Span, scaledCapture!.Pixels.Span,
                    ScalingMode.NearestNeighbour);
                // Image and mask are both scaled into the reusable profile-sized buffers with
                // nearest-neighbour sampling.
                ScalingRules.ScaleMask(mask.Final.Span, captureWidth, captureHeight,
                    scaledMask!.Final.Span, profile.Width, profile.Height,
                    ScalingMode.NearestNeighbour);
                composedCapture = scaledCapture;
                composedMask = scaledMask;
            }
            try
            {
                resources.Compose(composedCapture, composedMask, background, settings, destination);
                destination.IsMirrored = settings.OutputMirror;
                destination.IsPlaceholder = false;
                // The timestamp comes from the original capture, since the scaled copy is only
                // scratch space.
                destination.CaptureTimestamp = captured.CaptureTimestamp;
                return;
            }
            catch (Exception ex) when (CanFallback(ex))
            {
                // resources is now null, so this frame and every later one go to the CPU
                // compositor.
                FallBack(CompositionFallbackReason.RenderingFailed);
            }
        }
        // Created lazily with the capture size, because it receives the unscaled capture and mask.
        cpu ??= new Compositor(
            profile,
            captureWidth: captureWidth,
            captureHeight: captureHeight);
        // Gives work parked by an earlier GPU failure a chance to be released on this thread.
        submissionGuard.TryRetire();
        cpu.Compose(captured, mask, background, settings, destination);
    }

    /// <summary>
    /// Out-of-memory and access-violation errors propagate; every other exception leads to CPU
    /// fallback.
    /// </summary>
    private static bool CanFallback(Exception error) =>
        error is not (OutOfMemoryException or AccessViolationException);

    private void FallBack(CompositionFallbackReason reason)
    {
        RetireGpu();
        Backend = CompositionBackend.Cpu;
        FallbackReason = reason;
    }

    private void RetireGpu()
    {
        resources?.Dispose();
        // The context is left undisposed when resources reports RetainsOwner after disposal; with
        // no resources, the context is disposed.
        if (resources?.RetainsOwner != true) context?.Dispose();
        resources = null;
        context = null;
        submissionGuard.TryRetire();
    }

    private void VerifyOwner()
    {
        var thread = Environment.CurrentManagedThreadId;
        if (ownerThread == 0)
        {
            ownerThread = thread;
            return;
        }
        if (ownerThread != thread)
            throw new InvalidOperationException("Composition and retirement must run on the same owner thread.");
    }

    /// <summary>
    /// Before any Compose there is no owner, so any thread may dispose; afterwards only the owner
    /// thread may.
    /// </summary>
    public void Dispose()
    {
        if (disposed)
            return;
        if (ownerThread != 0)
            VerifyOwner();
        disposed = true;
        RetireGpu();
        cpu?.Dispose();
        cpu = null;
        scaler?.Dispose();
        scaler = null;
        scaledCapture?.Pixels.Handle.Dispose();
        scaledCapture = null;
        // The scratch mask owns two buffers, Raw and Final, and both handles are released.
        scaledMask?.Raw.Handle.Dispose();
        scaledMask?.Final.Handle.Dispose();
        scaledMask = null;
    }
}
