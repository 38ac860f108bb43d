/*
 * Drives VideoRecorder with a manual clock and a writer that only records what it receives. The
 * tests cover the countdown, frame timestamps, pause, stopping with nothing written, and rejecting
 * a non-MP4 destination. The recorder opens its writer through the factory passed to the
 * constructor, which stores the TestWriter in a field for the assertions. Time moves only when a
 * test calls Advance, so each wait on the recorder's status or written-frame count is
 * deterministic.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Recording;

namespace Zenrizo.Tests;

public sealed class RecordingTests
{
    /// <summary>
    /// A 4 by 2 frame at 30 frames per second keeps each offered frame tiny.
    /// </summary>
    private static readonly OutputProfile Profile = new(4, 2, 30, 1);
    /// <summary>
    /// One frame at 30 fps is 10,000,000 / 30 = 333,333.3 ticks, rounded up to 333,334 so one
    /// advance always reaches the next frame time.
    /// </summary>
    private static readonly TimeSpan FramePeriod = TimeSpan.FromTicks(333_334);

    private sealed class ManualClock : TimeProvider
    {
        private long now = 1;
        /// <summary>
        /// The frequency equals TimeSpan ticks per second, so timestamps and Advance share one unit
        /// and need no conversion.
        /// </summary>
        public override long TimestampFrequency => TimeSpan.TicksPerSecond;
        /// <summary>
        /// Interlocked reads and adds let the recorder's thread read the clock while the test
        /// thread moves it.
        /// </summary>
        public override long GetTimestamp() => Interlocked.Read(ref now);
        internal void Advance(TimeSpan by) => Interlocked.Add(ref now, by.Ticks);
    }

    /// <summary>Creates the file as a real encoder would and records what it was given.</summary>
    private sealed class TestWriter : IVideoRecordingWriter
    {
        internal readonly List<(long Time, long Duration)> Frames = [];
        internal readonly string Path;
        internal bool Completed;
        /// <summary>
        /// Creates an empty file at the path, so the tests can check whether the recorder deletes
        /// or keeps it.
        /// </summary>
        internal TestWriter(string path) { Path = path; File.WriteAllBytes(path, []); }
        /// <summary>
        /// Frames is locked because the recorder writes from its own thread while the test polls
        /// the count.
        /// </summary>
        public void Write(ReadOnlySpan<byte> frame, long time, long duration) { lock (Frames) Frames.Add((time, duration)); }
        public void Complete() => Completed = true;
        public void Dispose() { }
    }

    private readonly ManualClock clock = new();
    private TestWriter? writer;
    private readonly VideoRecorder recorder;
    private readonly string destination = Path.Combine(Path.GetTempPath(), $"zenrizo-{Guid.NewGuid():N}.mp4");

    /// <summary>
    /// The recorder gets a countdown of three seconds, which the tests end by advancing the clock
    /// by exactly that much.
    /// </summary>
    public RecordingTests() =>
        recorder = new VideoRecorder((path, _) => writer = new TestWriter(path), NullLogger<VideoRecorder>.Instance,
            clock, TimeSpan.FromSeconds(3));

    private static void Until(Func<bool> condition) =>
        Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)));

    private void UntilWritten(int count) =>
        Until(() => { lock (writer!.Frames) return writer.Frames.Count == count; });

    /// <summary>
    /// Offers each frame before the clock moves one frame on, so the recorder writes exactly that
    /// frame and never repeats one on its own while the test waits.
    /// </summary>
    private void OfferFrames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            // The expected count is taken before Offer, so a write that happens very quickly is
            // not missed.
            var expected = writer!.Frames.Count + 1;
            recorder.Offer(new CompositedFrame(Profile));
            clock.Advance(FramePeriod);
            UntilWritten(expected);
        }
    }

    [Fact]
    public async Task CountdownThenFramesWithIncreasingTimes()
    {
        Assert.True(recorder.Start(destination, Profile));
        Until(() => recorder.Status.State == RecordingState.Countdown);
        // The countdown starts at three, one per second of the configured duration.
        Assert.Equal(3, recorder.Status.Countdown);
        recorder.Offer(new CompositedFrame(Profile));
        clock.Advance(TimeSpan.FromSeconds(3));
        Until(() => recorder.Status.State == RecordingState.Recording);
        // The frame offered during the countdown is dropped; the first one offered now is written at once.
        recorder.Offer(new CompositedFrame(Profile));
        UntilWritten(1);

        OfferFrames(3);
        await recorder.StopAsync();

        // The four frame times must equal FrameTime for indices 0 to 3, so timestamps come from
        // the frame index and not from the wall clock.
        Assert.Equal(Enumerable.Range(0, 4).Select(i => VideoRecorder.FrameTime(i, Profile)), writer!.Frames.Select(f => f.Time));
        Assert.All(writer.Frames, f => Assert.True(f.Duration > 0));
        Assert.True(writer.Completed);
        Assert.Equal(destination, recorder.Status.SavedPath);
        Assert.True(File.Exists(destination));
        File.Delete(destination);
    }

    [Fact]
    public async Task PauseExcludesTime()
    {
        recorder.Start(destination, Profile);
        Until(() => recorder.Status.State == RecordingState.Countdown);
        clock.Advance(TimeSpan.FromSeconds(3));
        Until(() => recorder.Status.State == RecordingState.Recording);
        recorder.Offer(new CompositedFrame(Profile));
        UntilWritten(1);
        OfferFrames(1);

        recorder.TogglePause();
        // The clock moves ten seconds while recording is paused.
        clock.Advance(TimeSpan.FromSeconds(10));
        recorder.TogglePause();
        OfferFrames(1);
        await recorder.StopAsync();

        // The third frame follows the second with the ten paused seconds left out.
        Assert.Equal(VideoRecorder.FrameTime(2, Profile), writer!.Frames[^1].Time);
        File.Delete(destination);
    }

    [Fact]
    public async Task StoppingWithoutAFrameDeletesTheTemporaryFile()
    {
        recorder.Start(destination, Profile);
        Until(() => recorder.Status.State == RecordingState.Countdown);

        // Stopping during the countdown, before any frame is written, ends with neither the
        // temporary file nor the destination on disk, and with no error.
        await recorder.StopAsync();

        Assert.False(File.Exists(writer!.Path));
        Assert.False(File.Exists(destination));
        Assert.Null(recorder.Status.SavedPath);
        Assert.Null(recorder.Status.Error);
    }

    [Fact]
    public async Task NonMp4DestinationReportsTheError()
    {
        recorder.Start(Path.ChangeExtension(destination, ".avi"), Profile);
        // The test waits for the first result to be published before stopping, so the error is in
        // place when it is read.
        Until(() => recorder.Status.ResultId == 1);
        await recorder.StopAsync();

        Assert.NotNull(recorder.Status.Error);
        Assert.Null(recorder.Status.SavedPath);
        // The writer factory was never called, so the extension is rejected before any file is
        // opened.
        Assert.Null(writer);
    }
}
