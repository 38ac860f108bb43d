/*
 * Defines the small types passed between capture pipeline stages: a capture request, a one-slot
 * frame handoff that keeps only the newest item and releases any it discards, a segmenter that
 * yields an empty mask for file feeds, a frame paired with an optional mask, and a background
 * lease that releases itself on disposal.
 */
using Zenrizo.Core;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Recording;
using Zenrizo.Core.Segmentation;
using Zenrizo.Core.Transport;
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;

namespace Zenrizo.Core.Pipeline;

internal sealed record CaptureRequest(
    string DeviceId,
    OutputProfile PreferredProfile,
    ColorCaptureMode? CaptureMode = null,
    OutputModeCatalog? OutputCatalog = null);

/// <summary>
/// Every item that leaves the handoff by any route other than TryRead is handed to release.
/// </summary>
internal sealed class FrameHandoff<T>(Action<T> release, Action dropped) : IDisposable
{
    /// <summary>
    /// Capacity one with DropOldest means writing while a frame is waiting evicts the waiting one.
    /// The callback releases that evicted item and reports it through dropped.
    /// </summary>
    private readonly System.Threading.Channels.Channel<T> channel = System.Threading.Channels.Channel.CreateBounded<T>(
        new System.Threading.Channels.BoundedChannelOptions(1)
        {
            FullMode = System.Threading.Channels.BoundedChannelFullMode.DropOldest,
            SingleReader = true,
            SingleWriter = false,
            AllowSynchronousContinuations = false
        },
        item => { release(item); dropped(); });

    internal bool Write(T item)
    {
        if (channel.Writer.TryWrite(item))
        {
            return true;
        }

        // With DropOldest, TryWrite fails only once the writer is completed, so a late item is
        // released here instead.
        release(item);
        return false;
    }

    internal bool TryRead(out T item) => channel.Reader.TryRead(out item!);
    internal void Complete() => channel.Writer.TryComplete();

    /// <summary>
    /// Completes the writer first so no new item can enter, then drains and releases whatever
    /// remains.
    /// </summary>
    public void Dispose()
    {
        Complete();
        while (TryRead(out var item))
        {
            release(item);
        }
    }
}

internal sealed class FeedBypassSegmenter : ISegmenter
{
    internal const string ProviderName = "None (video file feed)";
    public string ExecutionProviderName => ProviderName;
    public void Initialize(InferenceTier tier) { }
    public void SetTier(InferenceTier tier) { }

    public SegmentResult TrySegment(CapturedFrame frame, PersonMask destination)
    {
        ArgumentNullException.ThrowIfNull(destination);
        // Zeroes the whole mask and resets its statistics without looking at the frame.
        destination.Final.Span.Clear();
        destination.Statistics = default;
        return SegmentResult.Success;
    }

    public SegmentResult ReusePreviousMask(CapturedFrame frame, PersonMask destination) =>
        TrySegment(frame, destination);

    public void Dispose() { }
}

internal readonly record struct SegmentedFrame(CapturedFrame Captured, PersonMask? Mask)
{
    internal void Return()
    {
        Mask?.Return();
        Captured.Return();
    }
}

internal interface IBackgroundProvider
{
    ZenrizoError? Prepare(OutputProfile profile, CancellationToken cancellationToken);
    BackgroundLease AcquireCurrent();
    void Release(long leaseId);

    /// <summary>
    /// The default implementation reports every profile as not prepared.
    /// </summary>
    bool IsPrepared(OutputProfile profile) => false;
}

internal readonly struct BackgroundLease(IBackgroundProvider provider, long leaseId, BackgroundFrame frame,
    BackgroundMode mode, BackgroundHealth health) : IDisposable
{
    internal BackgroundFrame Frame { get; } = frame;
    internal BackgroundMode Mode { get; } = mode;
    internal BackgroundHealth Health { get; } = health;
    /// <summary>
    /// provider is null in a default-constructed lease, so disposing one does nothing.
    /// </summary>
    public void Dispose() => provider?.Release(leaseId);
}
