/*
 * Blends a captured frame over a backdrop under the person mask, writing the result into a
 * destination of the output profile. When the capture size differs from the profile, the
 * constructor builds a scaler and profile-sized scratch copies, and each Compose first scales the
 * capture and mask into them by nearest neighbour. A blur backdrop is rebuilt on every call from
 * that scaled capture and mask, using a reduction and a full-size buffer that are created on first
 * use and then reused. Mirroring runs after the blend, and then the destination's flags and
 * timestamp are set.
 */
using System.Runtime.InteropServices;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;

namespace Zenrizo.Core.Composition;

/// <summary>
/// Composites on the CPU: capture and mask arrive at capture size and are scaled to the output
/// profile here, the backdrop is either the profile-sized background or the blurred capture, and
/// the result matches the Direct3D 12 path pixel for pixel in its blend and mirroring.
/// </summary>
internal sealed class Compositor : ICompositor, IDisposable
{
    private readonly OutputProfile profile;
    private readonly int captureWidth;
    private readonly int captureHeight;
    private readonly FrameScaler? scaler;
    private readonly CapturedFrame? scaledCapture;
    private readonly PersonMask? scaledMask;
    /// <summary>
    /// Both are created by the first blur frame and reused by later ones, so a compositor that
    /// never blurs allocates neither.
    /// </summary>
    private BlurInputPreparation? preparation;
    private byte[]? blurred;
    private bool disposed;

    internal Compositor(OutputProfile profile, int? captureWidth = null, int? captureHeight = null)
    {
        ArgumentNullException.ThrowIfNull(profile);
        this.profile = profile;
        // Omitted capture dimensions default to the profile's, which leaves the scaler and scratch
        // frames null.
        this.captureWidth = captureWidth ?? profile.Width;
        this.captureHeight = captureHeight ?? profile.Height;
        // Scratch buffers exist only when capture size differs from the output profile.
        if (this.captureWidth != profile.Width || this.captureHeight != profile.Height)
        {
            scaler = new FrameScaler(this.captureWidth, this.captureHeight, profile);
            scaledCapture = new CapturedFrame(profile.Width, profile.Height);
            scaledMask = new PersonMask(profile.Width, profile.Height);
        }
    }

    /// <summary>
    /// The CPU engine is reported with no adapter, device or fallback, whether or not anything has
    /// been composed yet.
    /// </summary>
    public CompositionExecution Execution =>
        new(CompositionEngine.Cpu, null, CompositionFallback.None, null, null);

    public void Compose(
        CapturedFrame frame,
        PersonMask mask,
        BackgroundFrame background,
        CompositionSettings settings,
        CompositedFrame destination)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        ArgumentNullException.ThrowIfNull(frame);
        ArgumentNullException.ThrowIfNull(mask);
        ArgumentNullException.ThrowIfNull(background);
        ArgumentNullException.ThrowIfNull(settings);
        ArgumentNullException.ThrowIfNull(destination);
        if (frame.Width != captureWidth || frame.Height != captureHeight ||
            mask.Width != captureWidth || mask.Height != captureHeight ||
            destination.Profile != profile)
            throw new ArgumentException("Composition buffers differ from the configured dimensions.");
        // The blur placeholder is exempt because its backdrop is built here from the capture
        // rather than read from its pixels.
        if (!background.IsBlur && background.Profile != profile)
            throw new ArgumentException("Prepared background differs from the output profile.");
        // Casting to uint also rejects negatives: -1 becomes 4294967295, which is above 100.
        if ((uint)settings.BlurStrength > 100)
            throw new ArgumentOutOfRangeException(nameof(settings));

        var composedCapture = frame;
        var composedMask = mask;
        if (scaler is not null)
        {
            scaler.Scale(frame.Pixels.Span, scaledCapture!.Pixels.Span, ScalingMode.NearestNeighbour);
            ScalingRules.ScaleMask(mask.Final.Span, captureWidth, captureHeight,
                scaledMask!.Final.Span, profile.Width, profile.Height, ScalingMode.NearestNeighbour);
            // From here on every step reads profile-sized buffers, and the unscaled frame is used
            // only for its timestamp.
            composedCapture = scaledCapture;
            composedMask = scaledMask;
        }

        ReadOnlySpan<byte> backdrop;
        if (background.IsBlur)
        {
            try
            {
                preparation ??= new BlurInputPreparation(profile);
                blurred ??= new byte[profile.ByteLength];
                var reduced = preparation.Prepare(composedCapture, composedMask, settings.Tier);
                BlurRenderer.Render(reduced, settings.BlurStrength, blurred, profile.Width, profile.Height);
            }
            catch (Exception exception) when (exception is not OutOfMemoryException)
            {
                throw new BlurException(exception);
            }
            backdrop = blurred;
        }
        else
        {
            backdrop = background.Pixels!.Span;
        }

        var output = destination.Pixels.Span;
        MaskBlend.Blend(composedCapture.Pixels.Span, backdrop, composedMask.Final.Span, output);
        // Casting each row to uint makes Reverse swap whole four-byte pixels, so each pixel keeps
        // its BGRA byte order.
        if (settings.OutputMirror)
        {
            // Mirroring reverses whole pixels within each row, as the shader writes x at width - 1 - x.
            for (var y = 0; y < profile.Height; y++)
                MemoryMarshal.Cast<byte, uint>(output.Slice(y * profile.Stride, profile.Stride)).Reverse();
        }
        // These are written on every call, so a reused destination never keeps flags from an
        // earlier frame.
        destination.IsMirrored = settings.OutputMirror;
        destination.IsPlaceholder = false;
        destination.CaptureTimestamp = frame.CaptureTimestamp;
    }

    public void Dispose()
    {
        if (disposed)
            return;
        disposed = true;
        preparation?.Dispose();
        preparation = null;
        scaler?.Dispose();
        // Only the scratch frames built in the constructor are freed; frames passed to Compose
        // stay with their caller.
        scaledCapture?.Pixels.Handle.Dispose();
        scaledMask?.Raw.Handle.Dispose();
        scaledMask?.Final.Handle.Dispose();
    }
}
