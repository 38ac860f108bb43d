/*
 * Publishes a live frame and a placeholder through WindowsVirtualCameraPublisher into an anonymous
 * memory-mapped section. After each publish it reads the whole section back to check the header,
 * descriptor and pixel data. The ready event must be signalled on each publish. Disposing the
 * publisher must leave the producer state set to Stopped.
 */
using System.IO.MemoryMappedFiles;
using Xunit;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Transport;
using Zenrizo.Windows.Capture;

namespace Zenrizo.Tests;

public sealed class VirtualCameraPublisherTests
{
    [Fact]
    public void PublishCommitsEachFrameInTheNextSlotAndDisposeLeavesItStopped()
    {
        var profile = new OutputProfile(64, 48);
        OutputModeCatalog catalog = SharedFrameHeader.DefaultCatalog(profile);
        using var section = MemoryMappedFile.CreateNew(null, catalog.SectionSize);
        using var reader = section.CreateViewAccessor(0, catalog.SectionSize);
        // An auto-reset event clears itself on the successful WaitOne(0), so each iteration sees
        // only its own publish's signal.
        var ready = new EventWaitHandle(false, EventResetMode.AutoReset);
        var publisher = new WindowsVirtualCameraPublisher(section, ready, profile);
        var live = new CompositedFrame(profile) { CaptureTimestamp = 1234 };
        var placeholder = new CompositedFrame(profile) { CaptureTimestamp = 5678, IsPlaceholder = true, IsMirrored = true };
        // Random pixels make the byte comparison catch a frame copied to the wrong slot.
        Random.Shared.NextBytes(live.Pixels.Span);
        Random.Shared.NextBytes(placeholder.Pixels.Span);
        byte[] bytes = new byte[catalog.SectionSize];
        ulong sequence = 0;
        // The live frame is published with no flags, and the placeholder with both the placeholder
        // and mirrored flags.
        foreach ((CompositedFrame frame, uint flags) in new[] { (live, 0u), (placeholder, SharedFrameHeader.PlaceholderFlag | SharedFrameHeader.MirroredFlag) })
        {
            publisher.Publish(frame);
            Assert.True(ready.WaitOne(0));
            reader.ReadArray(0, bytes, 0, bytes.Length);
            // Validate also requires the revision to be even and nonzero.
            Assert.True(SharedFrameHeader.Validate(bytes, catalog.SectionSize));
            int slot = (int)SharedFrameHeader.ReadPublishedSlot(bytes);
            Assert.Equal(++sequence, SharedFrameHeader.ReadPublishedSequence(bytes));
            // Each publish raises the sequence by one and uses slot sequence % SlotCount, so the
            // first publish, with sequence 1, lands in slot 1 % SlotCount.
            Assert.Equal((int)sequence % TransportConstants.SlotCount, slot);
            Assert.Equal(sequence, SharedFrameHeader.ReadDescriptorSequence(bytes, slot));
            Assert.Equal(flags, SharedFrameHeader.ReadDescriptorFlags(bytes, slot));
            Assert.Equal(frame.CaptureTimestamp, SharedFrameHeader.ReadDescriptorCaptureTimestamp(bytes, slot));
            // Slot data starts at DataOffset, and each slot is SlotCapacity bytes long, of which
            // the frame fills ByteLength.
            Assert.True(bytes.AsSpan(TransportConstants.DataOffset + slot * catalog.SlotCapacity, profile.ByteLength).SequenceEqual(frame.Pixels.Span));
        }

        publisher.Dispose();
        reader.ReadArray(0, bytes, 0, bytes.Length);
        // Dispose writes the Stopped state into the section, where a reader can see it.
        Assert.Equal(ProducerState.Stopped, SharedFrameHeader.ReadProducerState(bytes));
    }
}
