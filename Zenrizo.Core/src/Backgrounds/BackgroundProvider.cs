using Zenrizo.Core.Composition;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;
using SkiaSharp;

namespace Zenrizo.Core.Backgrounds;

/// <summary>
/// Supplies the backdrop for one <see cref="BackgroundRequest"/>: a profile-sized fill for None,
/// Neutral and Solid, a decoded and scaled photo, the shared blur placeholder, or frames borrowed
/// from a prepared video source. Every frame handed out is a lease that must be released.
/// </summary>
internal sealed class BackgroundProvider : IBackgroundProvider, IDisposable
{
    private readonly BackgroundRequest request;
    private readonly IVideoBackgroundSourceFactory? videoFactory;
    private readonly TimeProvider clock;
    private readonly object gate = new();
    private readonly Dictionary<long, (BackgroundFrame Frame, IPreparedVideoBackgroundSource? Source)> leases = [];
    private OutputProfile? prepared;
    private BackgroundFrame? current;
    private BackgroundFrame? fallback;
    private IPreparedVideoBackgroundSource? video;
    private long nextLeaseId;
    private long unavailableSince;
    private bool disposed;

    /// <param name="videoFactory">Opens video backdrops; without one, a video request fails to prepare.</param>
    internal BackgroundProvider(BackgroundRequest request, IVideoBackgroundSourceFactory? videoFactory = null,
        TimeProvider? clock = null)
    {
        ArgumentNullException.ThrowIfNull(request);
        this.request = request;
        this.videoFactory = videoFactory;
        this.clock = clock ?? TimeProvider.System;
    }

    public bool IsPrepared(OutputProfile profile)
    {
        lock (gate) return prepared is not null && prepared == profile;
    }

    /// <summary>
    /// Builds the backdrop for <paramref name="profile"/>. A failure returns its error and keeps
    /// whatever was prepared before.
    /// </summary>
    public ZenrizoError? Prepare(OutputProfile profile, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(profile);
        cancellationToken.ThrowIfCancellationRequested();
        lock (gate) ObjectDisposedException.ThrowIf(disposed, this);
        BackgroundFrame? frame = null;
        IPreparedVideoBackgroundSource? source = null;
        switch (request.Mode)
        {
            case BackgroundMode.Blurred:
                frame = BackgroundFrame.Blur;
                break;
            case BackgroundMode.Solid:
                frame = Fill(profile, request.Colour ?? NeutralColours.NeutralGrey);
                break;
            case BackgroundMode.Photo:
                var error = DecodePhoto(profile, out frame);
                if (error is not null)
                    return error;
                break;
            case BackgroundMode.Video:
                if (videoFactory is null)
                    return ErrorCatalog.Create(ErrorCode.VideoCreateFailed, "no video decoder", TelemetryFields.FileName(request.Path));
                var result = videoFactory.Prepare(request, profile, cancellationToken, out source);
                if (!result.Success || source is null)
                {
                    source?.Dispose();
                    return result.Error ?? ErrorCatalog.Create(ErrorCode.VideoCreateFailed, null, TelemetryFields.FileName(request.Path));
                }
                break;
            default:
                frame = Fill(profile, NeutralColours.NeutralGrey);
                break;
        }

        IPreparedVideoBackgroundSource? retired;
        lock (gate)
        {
            retired = video;
            if (disposed)
            {
                source?.Dispose();
                throw new ObjectDisposedException(nameof(BackgroundProvider));
            }
            video = source;
            current = frame;
            prepared = profile;
            // The neutral fill stands in while video media is unavailable.
            fallback = source is null ? null : Fill(profile, NeutralColours.NeutralGrey);
            unavailableSince = 0;
        }
        // Frames still leased from the retired source are released to it later; the source
        // frees them once the last lease ends.
        retired?.Dispose();
        return null;
    }

    /// <summary>
    /// Leases the current backdrop. At most <see cref="BackgroundConstants.MaximumOutstandingLeases"/>
    /// leases may be open at once; one more throws.
    /// </summary>
    public BackgroundLease AcquireCurrent()
    {
        lock (gate)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            if (prepared is null)
                throw new InvalidOperationException("The background has not been prepared.");
            if (leases.Count >= BackgroundConstants.MaximumOutstandingLeases)
                throw new InvalidOperationException("Too many background leases are outstanding.");

            var frame = current;
            var health = BackgroundHealth.Normal;
            IPreparedVideoBackgroundSource? source = null;
            if (video is not null)
            {
                var available = video.Health.Kind == BackgroundHealthKind.Healthy;
                try
                {
                    frame = video.AcquireFrame();
                    source = video;
                }
                catch (Exception exception) when (exception is InvalidOperationException or ObjectDisposedException)
                {
                    frame = fallback;
                    available = false;
                }
                health = Health(available);
            }

            var id = ++nextLeaseId;
            leases.Add(id, (frame!, source));
            return new BackgroundLease(this, id, frame!, request.Mode, health);
        }
    }

    /// <summary>
    /// Advances the prepared video source's decoding, if there is one. Runs on the background
    /// stage, off the compose path; a source retired meanwhile ignores the pump.
    /// </summary>
    internal void PumpVideo()
    {
        IPreparedVideoBackgroundSource? source;
        lock (gate) source = video;
        source?.Pump();
    }

    public void Release(long leaseId)
    {
        IPreparedVideoBackgroundSource? source;
        BackgroundFrame frame;
        lock (gate)
        {
            // A lease released twice (copies of the same struct) is ignored the second time.
            if (!leases.Remove(leaseId, out var lease))
                return;
            (frame, source) = lease;
        }
        source?.ReleaseFrame(frame);
    }

    public void Dispose()
    {
        IPreparedVideoBackgroundSource? source;
        lock (gate)
        {
            if (disposed)
                return;
            disposed = true;
            source = video;
            video = null;
        }
        source?.Dispose();
    }

    /// <summary>
    /// Media counts against health only once it has been unavailable for longer than
    /// <see cref="BackgroundConstants.MediaGracePeriod"/>; a healthy read clears the moment.
    /// </summary>
    private BackgroundHealth Health(bool available)
    {
        if (available)
        {
            unavailableSince = 0;
            return BackgroundHealth.Normal;
        }
        if (unavailableSince == 0)
            unavailableSince = clock.GetTimestamp();
        return new BackgroundHealth(
            clock.GetElapsedTime(unavailableSince) > BackgroundConstants.MediaGracePeriod
                ? BackgroundHealthKind.Error
                : BackgroundHealthKind.Healthy,
            unavailableSince);
    }

    private static BackgroundFrame Fill(OutputProfile profile, SKColor colour)
    {
        var frame = new BackgroundFrame(profile);
        NeutralColours.WriteBgra(frame.Pixels!.Span, colour);
        frame.MarkImmutable();
        return frame;
    }

    /// <summary>
    /// Decodes the photo within the byte and dimension limits and draws it over the profile with
    /// the requested scaling.
    /// </summary>
    private ZenrizoError? DecodePhoto(OutputProfile profile, out BackgroundFrame? frame)
    {
        frame = null;
        var path = request.Path;
        var name = TelemetryFields.FileName(path);
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
            return ErrorCatalog.Create(ErrorCode.MediaNotFound, null, name);
        byte[] bytes;
        try
        {
            if (new FileInfo(path).Length > BackgroundConstants.MaximumPhotoBytes)
                return ErrorCatalog.Create(ErrorCode.BackgroundTooLargeOrUnsupportedFormat, "bytes", name);
            bytes = File.ReadAllBytes(path);
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            return ErrorCatalog.Create(ErrorCode.MediaNotFound, exception.GetType().Name, name);
        }

        using var data = SKData.CreateCopy(bytes);
        using var codec = SKCodec.Create(data);
        if (codec is null)
            return ErrorCatalog.Create(ErrorCode.ImageDecode, null, name);
        if (codec.Info.Width > BackgroundConstants.MaximumPhotoDimension ||
            codec.Info.Height > BackgroundConstants.MaximumPhotoDimension)
            return ErrorCatalog.Create(ErrorCode.BackgroundTooLargeOrUnsupportedFormat, "dimensions", name);

        using var photo = new SKBitmap(new SKImageInfo(codec.Info.Width, codec.Info.Height,
            SKColorType.Bgra8888, SKAlphaType.Premul));
        var decoded = codec.GetPixels(photo.Info, photo.GetPixels());
        if (decoded is not (SKCodecResult.Success or SKCodecResult.IncompleteInput))
            return ErrorCatalog.Create(ErrorCode.ImageDecode, decoded.ToString(), name);

        var result = new BackgroundFrame(profile);
        var pixels = result.Pixels!;
        using (var surface = SKSurface.Create(
            new SKImageInfo(profile.Width, profile.Height, SKColorType.Bgra8888, SKAlphaType.Premul),
            pixels.Handle.DangerousGetHandle(), pixels.Stride))
        {
            if (surface is null)
                return ErrorCatalog.Create(ErrorCode.ImageDecode, "surface", name);
            ScalingRules.Render(surface.Canvas, photo, profile.Width, profile.Height, request.Scaling);
            surface.Flush();
        }
        result.MarkImmutable();
        frame = result;
        return null;
    }
}
