/*
 * Decodes a video file frame by frame on a dedicated background MTA thread, handing out one read
 * at a time through a request and result handshake. Open starts the worker, which initializes COM
 * and a shared Media Foundation startup count, opens a reader session, and decodes the first frame
 * before signalling; Open waits at most two seconds for that. After that, a caller calls
 * RequestRead, waits for the optional ready callback or polls TryGetResult, then calls Acknowledge
 * before the next request. Dispose only marks the decoder retired and wakes the worker, which
 * releases every native resource itself and then completes Completion.
 */
using System.Diagnostics;

using Vortice.MediaFoundation;

using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Recording;

namespace Zenrizo.Windows.Video;

/// <summary>
/// Read failures come back with HasFrame and EndOfStream false, time 0 and a VideoReadFailed Error.
/// </summary>
internal readonly record struct VideoReadResult(bool HasFrame, bool EndOfStream, long PresentationTime, ZenrizoError? Error);

// One worker owns the reader, its media-buffer COM references, and the MTA initialization.
internal sealed class MfVideoDecoder : IDisposable
{
    private static readonly object startupGate = new();
    private static readonly object ownerGate = new();
    /// <summary>
    /// Counts decoders whose worker has not finished teardown; only the worker's final cleanup
    /// decrements it, not Dispose, so retiring decoders still occupy a slot.
    /// </summary>
    private static int owners;
    /// <summary>
    /// Workers between their MFStartup and MFShutdown; the first one starts Media Foundation and
    /// the last one shuts it down.
    /// </summary>
    private static int startupReferences;
    private readonly string path;
    private readonly Action? ready;
    private readonly AutoResetEvent wake = new(false);
    private readonly object gate = new();
    private readonly ManualResetEventSlim opened = new(false);
    private readonly TaskCompletionSource completion = new(TaskCreationOptions.RunContinuationsAsynchronously);
    /// <summary>
    /// Guarded by gate. pending marks a request the worker has not answered, and resultReady marks
    /// a published result not yet acknowledged; RequestRead refuses while either is set, so one
    /// operation is in flight at a time.
    /// </summary>
    private bool retired, openSignaled, pending, seek, resultReady;
    private VideoReadResult result;
    private ZenrizoError? openError;
    private IVideoReaderSession? session;
    private readonly Func<string, IVideoReaderSession>? createReader;
    private BackgroundFrame? staging;
    private long operationTimestamp;

    private MfVideoDecoder(string path, Action? ready, Func<string, IVideoReaderSession>? createReader)
    {
        this.path = path;
        this.ready = ready;
        this.createReader = createReader;
        // Background, so a stuck native call does not keep the process alive; MTA matches the
        // CoInitializeEx call in Run.
        Thread thread = new(Run) { IsBackground = true, Name = "Zenrizo.Video.Native" };
        thread.SetApartmentState(ApartmentState.MTA);
        thread.Start();
    }
    internal static int ActiveOwners { get { lock (ownerGate) return owners;} }
    internal OutputProfile NativeProfile => session!.NativeProfile;
    internal VideoFormatProperties Format => session!.Format;
    internal long Duration => session!.Duration;
    internal BackgroundFrame Staging => staging!;
    internal Task Completion => completion.Task;
    internal bool HasOutstanding { get { lock (gate) return pending || resultReady; } }
    internal TimeSpan PendingDuration { get { lock (gate) return pending ? Stopwatch.GetElapsedTime(operationTimestamp) : TimeSpan.Zero; } }

    internal static MediaValidationResult Open(string path, CancellationToken cancellationToken,
        out MfVideoDecoder? decoder, Action? ready = null, Func<string, IVideoReaderSession>? createReader = null)
    {
        decoder = null;
        long start = Stopwatch.GetTimestamp();
        lock (ownerGate)
        {
            if (owners == 2) return MediaValidationResult.Failure(ErrorCode.VideoCreateFailed, path,
                "The bounded native decoder retirement capacity is occupied.");
            owners++;
        }
        MfVideoDecoder candidate;
        try { candidate = new MfVideoDecoder(path, ready, createReader); }
        catch { lock (ownerGate) owners--; throw; }
        try
        {
            // The two-second budget counts from before the thread was created, so thread startup
            // and first-frame decoding share it; an overrun becomes a zero wait, which still
            // succeeds if opening already finished.
            TimeSpan remaining = TimeSpan.FromSeconds(2) - Stopwatch.GetElapsedTime(start);
            if (!candidate.opened.Wait(remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero, cancellationToken))
            {
                candidate.Dispose();
                return MediaValidationResult.Failure(ErrorCode.VideoCreateFailed, path,
                    "The first decoded frame deadline expired.");
            }
            // Run sets openError before its finally signals opened, so a successful wait does not
            // by itself mean success.
            if (candidate.openError is not null) { candidate.Dispose(); return new(candidate.openError); }
            decoder = candidate;
            return MediaValidationResult.Valid;
        }
        catch { candidate.Dispose(); throw; }
        finally { _ = candidate.Completion.ContinueWith(
            static (_, state) => ((MfVideoDecoder)state!).opened.Dispose(), candidate,
            CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default); }
    }

    internal bool RequestRead(bool seekToStart = false)
    {
        lock (gate)
        {
            // Any earlier result, including the first frame published during open, must be
            // acknowledged before a new request is accepted.
            if (retired || pending || resultReady) return false;
            seek = seekToStart; pending = true; operationTimestamp = Stopwatch.GetTimestamp(); wake.Set(); return true;
        }
    }

    /// <summary>
    /// value is filled even when this returns false, in which case it is stale.
    /// </summary>
    internal bool TryGetResult(out VideoReadResult value) { lock (gate) { value = result; return resultReady && !retired; } }
    internal void Acknowledge() { lock (gate) resultReady = false; }

    private unsafe void Run()
    {
        bool startup = false, initialized = false;
        try
        {
            HRESULT hr = PInvoke.CoInitializeEx(null, COINIT.COINIT_MULTITHREADED);
            hr.ThrowOnFailure();
            initialized = true;
            if (!File.Exists(path)) throw new VideoPreparationException(MediaValidationResult.Failure(
                ErrorCode.MediaNotFound, path));
            lock (startupGate)
            {
                if (startupReferences == 0)
                    MediaFactory.MFStartup(true).CheckError();
                startupReferences++;
                startup = true;
            }
            session = createReader is null ? new MfReaderSession(path) : createReader(path);
            staging = new(session.NativeProfile);
            // Reads until a frame arrives, so a file opens only if it decodes; reaching the end
            // with no frame becomes an open error. The first frame stays in staging with
            // resultReady set, ready for TryGetResult.
            for (bool end; ;)
            {
                lock (gate) if (retired) return;
                if (session.ReadNext(staging, out long time, out end)) { result = new(true, end, time, null); resultReady = true; break; }
                if (end) throw new InvalidOperationException("Video has no decoded first frame.");
            }
            SignalOpened();
            for (;;)
            {
                // Woken by either RequestRead or Dispose; the retired check tells them apart.
                wake.WaitOne();
                bool seekToStart;
                lock (gate) { if (retired) { pending = false; return; } seekToStart = seek; }
                VideoReadResult read;
                try
                {
                    // Checked on every read, so a file removed after open yields a VideoReadFailed
                    // result.
                    if (!File.Exists(path)) throw new FileNotFoundException();
                    if (seekToStart) session.Seek();
                    bool has = session.ReadNext(staging, out long time, out bool end);
                    read = new(has, end, time, null);
                }
                catch (Exception ex) { read = new(false, false, 0, ErrorCatalog.Create(ErrorCode.VideoReadFailed, ex.GetType().Name)); }
                // pending is cleared even when retired so HasOutstanding stops reporting it; a
                // retired decoder publishes nothing.
                lock (gate) { pending = false; if (retired) return; result = read; resultReady = true; }
                // A callback throwing ObjectDisposedException or InvalidOperationException retires
                // this decoder.
                try { ready?.Invoke(); }
                catch (ObjectDisposedException) { Dispose(); }
                catch (InvalidOperationException) { Dispose(); }
            }
        }
        catch (VideoPreparationException ex) { openError = ex.Result.Error; }
        catch (Exception ex) { openError = ErrorCatalog.Create(ErrorCode.VideoCreateFailed, ex.GetType().Name, Path.GetFileName(path)); }
        finally
        {
            // Teardown continues past each failure and reports only the first one through
            // Completion.
            Exception? failure = null;
            try { session?.Dispose(); } catch (Exception ex) { failure = ex; }
            try { staging?.Pixels?.Handle.Dispose(); } catch (Exception ex) { failure ??= ex; }
            lock (startupGate)
            {
                if (startup && --startupReferences == 0)
                {
                    try { MediaFactory.MFShutdown().CheckError(); } catch (Exception ex) { failure ??= ex; }
                }
            }
            if (initialized) PInvoke.CoUninitialize();
            // wake is disposed under gate after retired is set, and Dispose returns early once
            // retired, so Dispose never signals a disposed event.
            lock (gate) { retired = true; wake.Dispose(); }
            // Releases Open's wait when startup failed before the first frame.
            SignalOpened();
            lock (ownerGate) owners--;
            if (failure is null) completion.TrySetResult();
            else completion.TrySetException(failure);
        }
    }

    private void SignalOpened()
    {
        lock (gate) { if (openSignaled) return; openSignaled = true; opened.Set(); }
    }

    // Native release remains deferred. The two-decoder cap prevents an unbounded sequence of teardowns.
    public void Dispose() { lock (gate) { if (retired) return; retired = true; wake.Set(); } }
}
