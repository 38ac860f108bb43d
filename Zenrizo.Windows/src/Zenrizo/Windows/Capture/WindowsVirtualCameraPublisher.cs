/*
 * Maps a named shared-memory section, pins a raw pointer into it, and writes frame slots and
 * header fields through that pointer, signalling a named event for each frame. Both constructors
 * end in Start; the first gets there by way of Open when its endpoint exists. Start rewrites the
 * header with a new generation and starts the heartbeat. Publish, Dispose and the heartbeat
 * callback all take the gate lock, and a null view is the shared sign that nothing is mapped.
 */
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Transport;

namespace Zenrizo.Windows.Capture;

/// <summary>
/// A capture format: frame size, a frame rate given as numerator over denominator, and a subtype
/// name.
/// </summary>
internal sealed record NativeCaptureMode(
    uint Width,
    uint Height,
    uint FpsNumerator,
    uint FpsDenominator,
    string Subtype);

internal sealed record CaptureModeExclusion(NativeCaptureMode Format, string Reason);

/// <summary>
/// Writes composed frames into the shared section the virtual camera reads: the pixels go into the
/// slot after the published one, the publication revision is odd while the published slot and
/// sequence change, and the frame-ready event is set after each commit. A timer writes the
/// heartbeat. An Attach endpoint whose section or event is absent is tried again by a later
/// Publish, no sooner than ReattachRetryMilliseconds after the last try.
/// </summary>
internal sealed unsafe class WindowsVirtualCameraPublisher : IDisposable
{
    private readonly object gate = new();
    private readonly TransportEndpoint? endpoint;
    private readonly OutputProfile profile;
    private readonly OutputModeCatalog catalog;
    private MemoryMappedFile? section;
    private MemoryMappedViewAccessor? view;
    private EventWaitHandle? ready;
    private Timer? heartbeat;
    private byte* memory;
    /// <summary>
    /// Starts one retry interval in the past, so the very first Open is never throttled, because
    /// TickCount64 is never negative.
    /// </summary>
    private long lastTry = -TransportConstants.ReattachRetryMilliseconds;
    private ulong sequence;
    /// <summary>
    /// Even between publications and odd while the published slot and sequence are rewritten; Start
    /// resets it to 2.
    /// </summary>
    private ulong revision;
    /// <summary>
    /// Index of the last published slot; it starts at 0, so the first frame goes into slot 1 modulo
    /// SlotCount.
    /// </summary>
    private uint slot;
    private bool disposed;

    /// <summary>
    /// Throws PlatformNotSupportedException where named sections do not exist; an absent Attach
    /// endpoint does not throw here but on Publish.
    /// </summary>
    internal WindowsVirtualCameraPublisher(TransportEndpoint endpoint, OutputProfile profile)
    {
        this.endpoint = endpoint;
        this.profile = profile;
        catalog = endpoint.Catalog ?? SharedFrameHeader.DefaultCatalog(profile);
        // Swallowing TransportException lets an absent or throttled Attach endpoint still yield a
        // publisher; view stays null and Publish calls Open again.
        try { lock (gate) Open(); }
        catch (TransportException) { }
    }

    /// <summary>Publishes into an already-open section and event, which it then owns.</summary>
    internal WindowsVirtualCameraPublisher(MemoryMappedFile section, EventWaitHandle ready, OutputProfile profile)
    {
        this.profile = profile;
        catalog = SharedFrameHeader.DefaultCatalog(profile);
        // This constructor leaves endpoint null, which Open would need, but Start sets view, so
        // Publish never reaches Open.
        lock (gate) Start(section, ready);
    }

    private Span<byte> Header => new(memory, TransportConstants.DataOffset);

    /// <summary>Throws TransportException while the Attach endpoint is absent.</summary>
    internal void Publish(CompositedFrame frame)
    {
        lock (gate)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            if (view is null)
                Open();
            uint next = (slot + 1) % TransportConstants.SlotCount;
            int index = (int)next;
            // A slot starts at DataOffset + index * SlotCapacity; CopyTo throws if the frame holds
            // more bytes than SlotCapacity, and a shorter frame leaves the tail of the slot
            // unchanged.
            frame.Pixels.Span.CopyTo(new Span<byte>(memory + TransportConstants.DataOffset + (long)index * catalog.SlotCapacity, catalog.SlotCapacity));
            Span<byte> header = Header;
            SharedFrameHeader.WriteDescriptorSequence(header, index, ++sequence);
            SharedFrameHeader.WriteDescriptorCaptureTimestamp(header, index, frame.CaptureTimestamp);
            SharedFrameHeader.WriteDescriptorFlags(header, index,
                (frame.IsPlaceholder ? SharedFrameHeader.PlaceholderFlag : 0) | (frame.IsMirrored ? SharedFrameHeader.MirroredFlag : 0));
            SharedFrameHeader.WriteDescriptorCommitQpc100ns(header, index, (ulong)Stopwatch.GetElapsedTime(0).Ticks);
            // Descriptor fields are complete before the revision turns odd. For example, from
            // revision 4 this writes 5, then the slot and sequence, then 6, and the full fences
            // keep those writes in that order.
            SharedFrameHeader.WritePublicationRevision(header, ++revision);
            Thread.MemoryBarrier();
            SharedFrameHeader.WritePublishedSlot(header, next);
            SharedFrameHeader.WritePublishedSequence(header, sequence);
            Thread.MemoryBarrier();
            SharedFrameHeader.WritePublicationRevision(header, ++revision);
            slot = next;
            ready!.Set();
        }
    }

    public void Dispose()
    {
        lock (gate)
        {
            if (disposed)
                return;
            disposed = true;
            if (view is not null)
            {
                // Leaves Stopped as the final producer state; the pointer release pairs with
                // AcquirePointer in Start and comes before the view is disposed.
                SharedFrameHeader.WriteProducerState(Header, ProducerState.ShuttingDown);
                SharedFrameHeader.WriteProducerState(Header, ProducerState.Stopped);
                view.SafeMemoryMappedViewHandle.ReleasePointer();
            }

            heartbeat?.Dispose();
            view?.Dispose();
            section?.Dispose();
            ready?.Dispose();
            // A null view makes a heartbeat callback already waiting on gate write nothing once
            // the mapping is gone.
            view = null;
        }
    }

    private void Open()
    {
        long now = Environment.TickCount64;
        if (now - lastTry < TransportConstants.ReattachRetryMilliseconds)
            throw Unavailable(null);
        lastTry = now;
        bool create = endpoint!.Mode == TransportEndpointMode.Create;
        MemoryMappedFile? opened = null;
        try
        {
            opened = create
                ? MemoryMappedFile.CreateOrOpen(endpoint.SectionName, catalog.SectionSize)
                : MemoryMappedFile.OpenExisting(endpoint.SectionName);
            Start(opened, create
                ? new EventWaitHandle(false, EventResetMode.AutoReset, endpoint.EventName)
                : EventWaitHandle.OpenExisting(endpoint.EventName));
        }
        catch (Exception exception) when (exception is FileNotFoundException or WaitHandleCannotBeOpenedException)
        {
            // Disposes a section opened before the event lookup failed; lastTry was already
            // updated, so the next try waits a full interval.
            opened?.Dispose();
            throw Unavailable(exception);
        }
    }

    private static TransportException Unavailable(Exception? inner) =>
        new(ZenrizoError.Create(ErrorCode.BackendUnavailable), endpointUnavailable: true, inner);

    private void Start(MemoryMappedFile opened, EventWaitHandle frameReady)
    {
        section = opened;
        ready = frameReady;
        view = opened.CreateViewAccessor(0, catalog.SectionSize);
        view.SafeMemoryMappedViewHandle.AcquirePointer(ref memory);
        // AcquirePointer yields the page-aligned start of the mapping; adding PointerOffset moves
        // the pointer to the requested offset 0.
        memory += view.PointerOffset;
        Span<byte> header = Header;
        // A header left by an earlier producer that passes Validate has its generation bumped, so
        // 7 becomes 8; otherwise the generation restarts at 1.
        ulong generation = SharedFrameHeader.Validate(header, view.Capacity) ? SharedFrameHeader.ReadGeneration(header) + 1 : 1;
        using Process process = Process.GetCurrentProcess();
        SharedFrameHeader.WriteInitialHeader(header, profile, (uint)Environment.ProcessId, generation, revision = 2,
            (ulong)process.StartTime.ToFileTimeUtc(), catalog);
        SharedFrameHeader.WriteProducerState(header, ProducerState.Starting);
        SharedFrameHeader.WriteProducerState(header, ProducerState.Running);
        // Fires at once and then every HeartbeatIntervalMilliseconds on a pool thread, so it takes
        // gate like Publish does.
        heartbeat = new Timer(_ =>
        {
            lock (gate)
                if (view is not null)
                    SharedFrameHeader.WriteHeartbeatTick(Header, (ulong)Environment.TickCount64);
        }, null, 0, TransportConstants.HeartbeatIntervalMilliseconds);
    }
}
