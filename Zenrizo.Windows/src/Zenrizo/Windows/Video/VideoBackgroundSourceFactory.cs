/*
 * Prepares a video background source by opening a decoder, building the source and prefilling its
 * frame ring within a two-second budget measured from when opening began. The decoder receives a
 * schedule callback that posts the source's `Pump` to background work. A flag coalesces these
 * requests, so at most one posted pump is pending at a time. On any exception, both the source and
 * the decoder are disposed.
 */
using System.Diagnostics;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;

namespace Zenrizo.Windows.Video;

internal sealed class VideoBackgroundSourceFactory(Action<Action> postBackgroundWork, TimeProvider? timeProvider = null)
    : IVideoBackgroundSourceFactory
{
    public MediaValidationResult Prepare(BackgroundRequest request, OutputProfile profile,
        CancellationToken cancellationToken, out IPreparedVideoBackgroundSource? source)
    {
        source = null;
        if (string.IsNullOrEmpty(request.Path)) return MediaValidationResult.Failure(ErrorCode.ImageDecode, request.Path);
        var openStart = Stopwatch.GetTimestamp(); Action? pump = null; var scheduled = 0;
        // The flag is cleared before pumping, so a schedule raised during the pump posts another
        // run.
        Action complete = () => { Interlocked.Exchange(ref scheduled, 0); pump?.Invoke(); };
        Action schedule = () =>
        {
            // Until the source exists, `pump` is null and decoder callbacks are ignored.
            if (pump is not null && Interlocked.CompareExchange(ref scheduled, 1, 0) == 0)
                try { postBackgroundWork(complete); } catch { Interlocked.Exchange(ref scheduled, 0); throw; }
        };

        var opened = MfVideoDecoder.Open(request.Path, cancellationToken, out var decoder, schedule);
        if (!opened.Success) return opened;
        VideoBackgroundSource? result = null;
        try
        {
            cancellationToken.ThrowIfCancellationRequested();
            result = new VideoBackgroundSource(decoder, profile, request.Scaling, request.Loop, timeProvider);
            pump = result.Pump;
            // Example: if opening took 0.5 s, prefill gets 1.5 s; if it took over 2 s, prefill
            // gets zero and still pumps once.
            var remaining = TimeSpan.FromSeconds(2) - Stopwatch.GetElapsedTime(openStart);
            result.Prefill(remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero, cancellationToken);
            source = result;
            return MediaValidationResult.Valid;
        }
        catch
        {
            result?.Dispose();
            decoder.Dispose();
            throw;
        }
    }
}
