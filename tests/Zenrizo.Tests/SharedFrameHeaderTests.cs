/*
 * Validate must accept a header written by WriteInitialHeader for the 720p30 profile and refuse
 * three changes to it. The first flips a bit in the mode catalog, the second sets an odd
 * publication revision, and the third switches to a well-formed size that is not in the catalog.
 */
using System.Buffers.Binary;
using Xunit;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Transport;

namespace Zenrizo.Tests;

public sealed class SharedFrameHeaderTests
{
    [Fact]
    public void ValidateAcceptsTheWrittenHeaderAndRefusesAlteredOnes()
    {
        OutputProfile profile = OutputProfile.Profile720p30;
        long capacity = SharedFrameHeader.GetSectionSize(profile);
        // The header buffer spans everything before the frame data.
        byte[] header = new byte[TransportConstants.DataOffset];
        SharedFrameHeader.WriteInitialHeader(header, profile, producerPid: 42);

        // Capacity is the full section size for the profile, and Validate checks the header
        // against it.
        Assert.True(SharedFrameHeader.Validate(header, capacity));

        // The second catalog entry is 1080p30; its height becomes 1081.
        byte[] catalogChanged = [.. header];
        catalogChanged[512 + 32 + 16 + 4] ^= 1;
        Assert.False(SharedFrameHeader.Validate(catalogChanged, capacity));

        byte[] oddRevision = [.. header];
        // Revision 3 is odd, which Validate refuses.
        SharedFrameHeader.WritePublicationRevision(oddRevision, 3);
        Assert.False(SharedFrameHeader.Validate(oddRevision, capacity));

        // 640x480 with a matching stride is well formed but not in the catalog.
        byte[] unlisted = [.. header];
        BinaryPrimitives.WriteUInt32LittleEndian(unlisted.AsSpan(SharedFrameHeader.WidthOffset), 640);
        BinaryPrimitives.WriteUInt32LittleEndian(unlisted.AsSpan(SharedFrameHeader.HeightOffset), 480);
        BinaryPrimitives.WriteUInt32LittleEndian(unlisted.AsSpan(SharedFrameHeader.StrideOffset), 640 * 4);
        // The width, height and stride agree with each other, so only the catalog check can reject
        // this header.
        Assert.False(SharedFrameHeader.Validate(unlisted, capacity));
    }
}
