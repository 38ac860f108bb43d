// Stand-in for hosts without Media Foundation (everything but Windows): instead of
// MfVideoRecordingWriter it hands the recorder's BGRA frames to `ffmpeg` (which must be on PATH)
// through its standard input as raw video and lets it encode H.264 into an MP4 file. Only the
// start uses it, and only off Windows.
using System.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Recording;

namespace Zenrizo.Stubs.Recording;

internal sealed class FfmpegVideoRecordingWriter : IVideoRecordingWriter
{
    private readonly OutputProfile profile;
    private readonly Process process;
    private readonly Stream input;
    private readonly Queue<string> errors = new();
    private byte[]? previous;
    private long framesWritten;
    private bool completed;

    internal FfmpegVideoRecordingWriter(string path, OutputProfile profile)
    {
        // H.264 in 4:2:0 needs even dimensions, as the Media Foundation writer requires.
        if ((profile.Width & 1) != 0 || (profile.Height & 1) != 0)
            throw new NotSupportedException("H.264 recording requires even dimensions.");
        this.profile = profile;
        var start = new ProcessStartInfo("ffmpeg")
        {
            RedirectStandardInput = true,
            RedirectStandardError = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        foreach (var argument in new[]
        {
            "-hide_banner", "-nostdin", "-loglevel", "error", "-y",
            "-f", "rawvideo", "-pix_fmt", "bgra",
            "-s", $"{profile.Width}x{profile.Height}",
            "-framerate", $"{profile.FpsNumerator}/{profile.FpsDenominator}",
            "-i", "pipe:0",
            "-c:v", "libx264", "-preset", "veryfast", "-pix_fmt", "yuv420p",
            "-movflags", "+faststart", "-f", "mp4", path,
        })
            start.ArgumentList.Add(argument);
        process = Process.Start(start) ?? throw new InvalidOperationException("ffmpeg could not be started.");
        // Both output streams are drained so a chatty encoder never blocks on a full pipe; the
        // last error lines are kept for the failure message.
        process.ErrorDataReceived += (_, line) =>
        {
            if (line.Data is null) return;
            lock (errors)
            {
                errors.Enqueue(line.Data);
                if (errors.Count > 8) errors.Dequeue();
            }
        };
        process.OutputDataReceived += (_, _) => { };
        process.BeginErrorReadLine();
        process.BeginOutputReadLine();
        input = process.StandardInput.BaseStream;
    }

    /// <summary>
    /// ffmpeg reads raw video at the profile's constant rate, so the presentation time decides how
    /// many frame slots this frame covers: a gap left by frames the recorder skipped is filled with
    /// the previous frame, and the frame then covers its own duration.
    /// </summary>
    public void Write(ReadOnlySpan<byte> bgra, long timestamp, long duration)
    {
        if (bgra.Length != profile.ByteLength)
            throw new ArgumentException("Incorrect recording frame size.", nameof(bgra));
        var first = Slot(timestamp);
        var end = Math.Max(Slot(timestamp + duration), first + 1);
        while (previous is not null && framesWritten < first)
        {
            input.Write(previous);
            framesWritten++;
        }
        while (framesWritten < end)
        {
            input.Write(bgra);
            framesWritten++;
        }
        previous ??= new byte[profile.ByteLength];
        bgra.CopyTo(previous);
    }

    public void Complete()
    {
        completed = true;
        input.Dispose();
        process.WaitForExit();
        if (process.ExitCode != 0)
        {
            lock (errors)
                throw new InvalidOperationException(
                    $"ffmpeg exited with code {process.ExitCode}: {string.Join(" | ", errors)}");
        }
    }

    public void Dispose()
    {
        if (!completed)
        {
            // An unfinished recording is abandoned; the recorder deletes the partial file.
            try { input.Dispose(); } catch (IOException) { }
            try { process.Kill(); } catch (InvalidOperationException) { }
            process.WaitForExit();
        }
        process.Dispose();
    }

    /// <summary>The frame slot at a time in 100 ns units, rounded to the nearest slot.</summary>
    private long Slot(long time) =>
        (long)Math.Round(time * (decimal)profile.FpsNumerator / (10_000_000m * profile.FpsDenominator));
}
