using Xunit;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using SkiaSharp;

namespace Zenrizo.Tests;

public sealed class BackgroundTests
{
    /// <summary>
    /// The 8x4 profile keeps the pixel loops small, and its 2:1 shape matches the 16x8 photo used
    /// for the first test.
    /// </summary>
    private static readonly OutputProfile Profile = new(8, 4);

    /// <summary>
    /// Writes a PNG of one solid colour to a new temp file and returns its path; the fresh GUID in
    /// the name gives each call its own file.
    /// </summary>
    private static string Png(int width, int height, SKColor colour)
    {
        using var bitmap = new SKBitmap(width, height);
        bitmap.Erase(colour);
        var path = Path.Combine(Path.GetTempPath(), $"zenrizo-{Guid.NewGuid():N}.png");
        using (var file = File.Create(path))
            bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
        return path;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BackdropFillsTheProfile(bool photo)
    {
        SKColor colour = new(0x2A, 0x4D, 0x69);
        // A 2:1 photo covers the 2:1 profile exactly.
        var request = photo
            ? new BackgroundRequest(BackgroundMode.Photo, Path: Png(16, 8, colour))
            : new BackgroundRequest(BackgroundMode.Solid, Colour: colour);
        using var provider = new BackgroundProvider(request);

        // A null result from Prepare means success, and AcquireCurrent is only called after it.
        Assert.Null(provider.Prepare(Profile, CancellationToken.None));
        using var lease = provider.AcquireCurrent();

        Assert.Equal(Profile, lease.Frame.Profile);
        Assert.Equal(BackgroundHealthKind.Healthy, lease.Health.Kind);
        var pixels = lease.Frame.Pixels!.Span;
        // Each pixel must hold the colour in BGRA order with opaque alpha, so (0x2A, 0x4D, 0x69)
        // is expected as the bytes 0x69, 0x4D, 0x2A, 0xFF.
        for (var offset = 0; offset < pixels.Length; offset += 4)
            Assert.Equal([colour.Blue, colour.Green, colour.Red, (byte)255], pixels.Slice(offset, 4).ToArray());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void UnusablePhotoGivesItsError(bool oversize)
    {
        // There are two failure paths. A real PNG one pixel wider than MaximumPhotoDimension must
        // give BackgroundTooLargeOrUnsupportedFormat. Eight arbitrary bytes under a .png name must
        // give ImageDecode.
        var expected = oversize ? ErrorCode.BackgroundTooLargeOrUnsupportedFormat : ErrorCode.ImageDecode;
        var path = oversize ? Png(BackgroundConstants.MaximumPhotoDimension + 1, 1, SKColors.Red)
            : Path.Combine(Path.GetTempPath(), $"zenrizo-{Guid.NewGuid():N}.png");
        if (!oversize) File.WriteAllBytes(path, [1, 2, 3, 4, 5, 6, 7, 8]);
        using var provider = new BackgroundProvider(new BackgroundRequest(BackgroundMode.Photo, path));

        Assert.Equal(expected, provider.Prepare(Profile, CancellationToken.None)?.Code);
        // A failed Prepare must leave the provider unprepared for that profile.
        Assert.False(provider.IsPrepared(Profile));
    }

    [Fact]
    public void LeaseCapHolds()
    {
        // Blurred mode needs no file, and the leased frame reports IsBlur instead of carrying a
        // photo.
        using var provider = new BackgroundProvider(new BackgroundRequest(BackgroundMode.Blurred));
        provider.Prepare(Profile, CancellationToken.None);
        // Exactly MaximumOutstandingLeases leases are taken, and one more must throw
        // InvalidOperationException. Disposing a single lease frees a slot, so the next acquire
        // succeeds.
        var leases = Enumerable.Range(0, BackgroundConstants.MaximumOutstandingLeases)
            .Select(_ => provider.AcquireCurrent()).ToList();

        Assert.True(leases[0].Frame.IsBlur);
        Assert.Throws<InvalidOperationException>(() => provider.AcquireCurrent());
        leases[0].Dispose();
        provider.AcquireCurrent().Dispose();
    }

    [Fact]
    public void ProviderHandsThePumpToItsVideoSource()
    {
        // The fake is both the factory and the source it prepares, so calls to PumpVideo can be
        // counted without a decoder.
        var video = new PumpCountingVideo();
        using var provider = new BackgroundProvider(new BackgroundRequest(BackgroundMode.Video, "clip.mp4"), video);
        Assert.Null(provider.Prepare(Profile, CancellationToken.None));

        // Each PumpVideo call must reach Pump exactly once, so two calls give a count of 2.
        provider.PumpVideo();
        provider.PumpVideo();

        Assert.Equal(2, video.Pumps);
    }

    /// <summary>Opens itself as the prepared source, since the real decoder needs Windows.</summary>
    private sealed class PumpCountingVideo : IVideoBackgroundSourceFactory, IPreparedVideoBackgroundSource
    {
        internal int Pumps;
        public BackgroundHealth Health => BackgroundHealth.Normal;
        public MediaValidationResult Prepare(BackgroundRequest request, OutputProfile profile,
            CancellationToken cancellationToken, out IPreparedVideoBackgroundSource? source)
        {
            source = this;
            return MediaValidationResult.Valid;
        }
        /// <summary>
        /// AcquireFrame throws, so the test also shows that neither Prepare nor PumpVideo asks the
        /// video source for a frame.
        /// </summary>
        public BackgroundFrame AcquireFrame() => throw new NotSupportedException();
        public void ReleaseFrame(BackgroundFrame frame) { }
        public void Pump() => Pumps++;
        public void Dispose() { }
    }
}
