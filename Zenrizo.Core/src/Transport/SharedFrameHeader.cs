/*
 * Defines the byte layout of the shared frame section's control area and reads and writes its
 * fields in little-endian order. Fixed fields fill the first 256 bytes, one descriptor per slot
 * starts at DescriptorOffset, and a mode catalog sits at byte 512, all ahead of the pixel slots at
 * DataOffset. WriteInitialHeader lays down a complete header from a profile and a catalog.
 * Validate checks a mapped header against the same rules, and the field accessors then update
 * state, heartbeat, publication and descriptor values. Validate accepts a header only while its
 * generation is nonzero and its revision is even and nonzero.
 */
using System.Buffers.Binary;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Transport;

internal static class SharedFrameHeader
{
    /// <summary>
    /// These are byte offsets into the 256-byte header; fields read through Read64 take eight
    /// bytes. Every byte from ReservedOffset up to HeaderSize must stay zero for Validate to pass.
    /// </summary>
    internal const int MagicOffset = 0;
    internal const int ProtocolVersionOffset = 4;
    internal const int HeaderSizeOffset = 8;
    internal const int DataOffsetOffset = 12;
    internal const int SlotCountOffset = 16;
    internal const int SlotSizeOffset = 20;
    internal const int WidthOffset = 24;
    internal const int HeightOffset = 28;
    internal const int StrideOffset = 32;
    internal const int PixelFormatOffset = 36;
    internal const int FpsNumeratorOffset = 40;
    internal const int FpsDenominatorOffset = 44;
    internal const int ProducerPidOffset = 48;
    internal const int ProducerStateOffset = 52;
    internal const int HeartbeatTickOffset = 56;
    internal const int PublishedSequenceOffset = 64;
    internal const int PublishedSlotOffset = 72;
    internal const int Reserved0Offset = 76;
    internal const int PublicationRevisionOffset = 80;
    internal const int GenerationOffset = 88;
    internal const int ProducerCreationFileTimeOffset = 96;
    internal const int CatalogByteLengthOffset = 104;
    internal const int ReservedOffset = 108;
    /// <summary>
    /// Descriptor offsets are relative to the start of one slot's 32-byte descriptor; slot 2 starts
    /// at 256 + 2*32 = 320, so its flags sit at 336.
    /// </summary>
    internal const int DescriptorSequenceOffset = 0;
    internal const int DescriptorCaptureTimestampOffset = 8;
    internal const int DescriptorFlagsOffset = 16;
    internal const int DescriptorReserved1Offset = 20;
    internal const int DescriptorCommitQpc100nsOffset = 24;
    /// <summary>
    /// The two flags are separate bits, so one flags word can carry both.
    /// </summary>
    internal const uint PlaceholderFlag = 1;
    internal const uint MirroredFlag = 2;
    /// <summary>
    /// This shared catalog covers the two fixed profiles, so a header for either profile lists both
    /// modes.
    /// </summary>
    private static readonly OutputModeCatalog CompatibilityCatalog = new(
        [OutputProfile.Profile720p30, OutputProfile.Profile1080p30],
        0,
        OutputCatalogFlags.Cached);

    internal static int GetPayloadSize(OutputProfile profile)
    {
        return checked(profile.Stride * profile.Height);
    }

    /// <summary>
    /// Rounds the payload up to whole pages: 4097 bytes become 8192 and 8192 stays 8192. Checked
    /// arithmetic throws rather than wrapping.
    /// </summary>
    internal static int GetAlignedPayloadSize(OutputProfile profile)
    {
        int payload = GetPayloadSize(profile);
        return checked((payload + TransportConstants.PageSize - 1) /
            TransportConstants.PageSize * TransportConstants.PageSize);
    }

    /// <summary>
    /// Reuses the static catalog when it already lists the profile and otherwise builds a one-mode
    /// catalog, so slot and section sizes come from the catalog rather than from the profile alone.
    /// </summary>
    internal static OutputModeCatalog DefaultCatalog(OutputProfile profile)
    {
        return CompatibilityCatalog.Contains(profile)
            ? CompatibilityCatalog
            : new OutputModeCatalog([profile], 0, OutputCatalogFlags.Cached);
    }

    internal static int GetSlotSize(OutputProfile profile)
    {
        return DefaultCatalog(profile).SlotCapacity;
    }

    internal static int GetSectionSize(OutputProfile profile)
    {
        // The checked cast throws OverflowException if the catalog's section size exceeds int
        // range.
        return checked((int)DefaultCatalog(profile).SectionSize);
    }

    internal static void WriteInitialHeader(
        Span<byte> destination,
        OutputProfile profile,
        uint producerPid,
        ulong generation = 1,
        ulong publicationRevision = 2,
        ulong producerCreationFileTime = 0,
        OutputModeCatalog? catalog = null)
    {
        // A catalog supplied by the caller must list the profile, because Validate rejects a
        // header whose active mode is missing from its catalog.
        catalog ??= DefaultCatalog(profile);
        if (!catalog.Contains(profile))
        {
            throw new ArgumentOutOfRangeException(nameof(profile));
        }

        if (destination.Length < TransportConstants.DataOffset)
        {
            throw new ArgumentException(
                "Initial header storage must include descriptors and padding through DataOffset.",
                nameof(destination));
        }

        // This matches Validate: a revision of 2 passes, while 0 or any odd value such as 3 throws
        // here.
        if (generation == 0 || publicationRevision == 0 || (publicationRevision & 1) != 0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(generation),
                "A committed header needs nonzero generation and even nonzero revision.");
        }

        // Clearing all DataOffset bytes zeroes the descriptors, producer state, heartbeat,
        // published sequence and slot, and the reserved space, so only the fields written below
        // hold values.
        Span<byte> header = destination[..TransportConstants.DataOffset];
        header.Clear();
        TransportConstants.Magic.CopyTo(header);
        Write32(header, ProtocolVersionOffset, TransportConstants.ProtocolVersion);
        Write32(header, HeaderSizeOffset, TransportConstants.HeaderSize);
        Write32(header, DataOffsetOffset, TransportConstants.DataOffset);
        Write32(header, SlotCountOffset, TransportConstants.SlotCount);
        Write32(header, SlotSizeOffset, (uint)catalog.SlotCapacity);
        Write32(header, WidthOffset, (uint)profile.Width);
        Write32(header, HeightOffset, (uint)profile.Height);
        Write32(header, StrideOffset, (uint)profile.Stride);
        Write32(header, PixelFormatOffset, TransportConstants.PixelFormatBgra32);
        Write32(header, FpsNumeratorOffset, (uint)profile.FpsNumerator);
        Write32(header, FpsDenominatorOffset, (uint)profile.FpsDenominator);
        Write32(header, ProducerPidOffset, producerPid);
        Write64(header, ProducerCreationFileTimeOffset, producerCreationFileTime);
        Write32(header, CatalogByteLengthOffset, (uint)catalog.ByteLength);
        // The catalog goes at byte 512, where Validate reads it; the slice throws if the catalog
        // would run past the cleared area.
        catalog.Write(header.Slice(512, catalog.ByteLength));
        WriteGeneration(header, generation);
        WritePublicationRevision(header, publicationRevision);
    }

    /// <summary>
    /// Any malformed header makes this return false rather than throw. mappedCapacity must cover
    /// DataOffset plus three slots of the catalog's slot capacity.
    /// </summary>
    internal static bool Validate(ReadOnlySpan<byte> header, long mappedCapacity)
    {
        if (header.Length < TransportConstants.DataOffset)
        {
            return false;
        }

        uint catalogBytes = Read32(header, CatalogByteLengthOffset);
        // The catalog is checked first because its slot capacity and mode count feed the later
        // checks. The 2080-byte cap keeps the slice from byte 512 inside the 4096 bytes already
        // guaranteed (512 + 2080 = 2592), and the long product keeps the capacity test from
        // overflowing int.
        if (catalogBytes < OutputModeCatalog.HeaderSize ||
            catalogBytes > 2080u ||
            !OutputModeCatalog.Validate(
                header.Slice(512, (int)catalogBytes),
                out int catalogSlotCapacity,
                out int catalogModeCount) ||
            mappedCapacity < TransportConstants.DataOffset +
                (long)TransportConstants.SlotCount * catalogSlotCapacity)
        {
            return false;
        }

        if (!header[..4].SequenceEqual(TransportConstants.Magic) ||
            Read32(header, ProtocolVersionOffset) != TransportConstants.ProtocolVersion ||
            Read32(header, HeaderSizeOffset) != TransportConstants.HeaderSize ||
            Read32(header, DataOffsetOffset) != TransportConstants.DataOffset ||
            Read32(header, SlotCountOffset) != TransportConstants.SlotCount ||
            Read32(header, SlotSizeOffset) != catalogSlotCapacity ||
            Read32(header, PixelFormatOffset) != TransportConstants.PixelFormatBgra32)
        {
            return false;
        }

        uint width = Read32(header, WidthOffset);
        uint height = Read32(header, HeightOffset);
        uint fps = Read32(header, FpsNumeratorOffset);
        uint denominator = Read32(header, FpsDenominatorOffset);
        bool activeModeSupported = false;
        // Mode entries start at 544 and take 16 bytes each: width, height, fps numerator and
        // denominator. The active mode must match one entry exactly.
        for (int index = 0; index < catalogModeCount; index++)
        {
            int offset = 544 + index * 16;
            if (width == Read32(header, offset) &&
                height == Read32(header, offset + 4) &&
                fps == Read32(header, offset + 8) &&
                denominator == Read32(header, offset + 12))
            {
                activeModeSupported = true;
                break;
            }
        }

        // Comparing with width * 4UL stops the product from wrapping: width 1073741824 times 4
        // would be 0 as a uint but stays 4294967296 here, which no stored stride can equal.
        if (!activeModeSupported || Read32(header, StrideOffset) != width * 4UL)
        {
            return false;
        }

        // ShuttingDown is the highest state value accepted, the published slot must index one of
        // the three descriptors, and the reserved tail must be all zero.
        return Read32(header, ProducerStateOffset) <=
                   (uint)ProducerState.ShuttingDown &&
               ReadPublishedSlot(header) < TransportConstants.SlotCount &&
               ReadGeneration(header) != 0 &&
               ReadPublicationRevision(header) != 0 &&
               (ReadPublicationRevision(header) & 1) == 0 &&
               Read32(header, Reserved0Offset) == 0 &&
               header.Slice(
                       ReservedOffset,
                       TransportConstants.HeaderSize - ReservedOffset)
                   .IndexOfAnyExcept((byte)0) < 0;
    }

    internal static ProducerState ReadProducerState(ReadOnlySpan<byte> bytes)
    {
        // The raw value is cast without a range check, so an unknown number comes back as an
        // undefined enum value; only Validate checks the range.
        return (ProducerState)Read32(bytes, ProducerStateOffset);
    }

    internal static void WriteProducerState(Span<byte> bytes, ProducerState value)
    {
        Write32(bytes, ProducerStateOffset, (uint)value);
    }

    internal static ulong ReadHeartbeatTick(ReadOnlySpan<byte> bytes)
    {
        return Read64(bytes, HeartbeatTickOffset);
    }

    internal static void WriteHeartbeatTick(Span<byte> bytes, ulong value)
    {
        Write64(bytes, HeartbeatTickOffset, value);
    }

    internal static ulong ReadPublishedSequence(ReadOnlySpan<byte> bytes)
    {
        return Read64(bytes, PublishedSequenceOffset);
    }

    internal static void WritePublishedSequence(Span<byte> bytes, ulong value)
    {
        Write64(bytes, PublishedSequenceOffset, value);
    }

    internal static uint ReadPublishedSlot(ReadOnlySpan<byte> bytes)
    {
        return Read32(bytes, PublishedSlotOffset);
    }

    internal static void WritePublishedSlot(Span<byte> bytes, uint value)
    {
        Write32(bytes, PublishedSlotOffset, value);
    }

    internal static ulong ReadPublicationRevision(ReadOnlySpan<byte> bytes)
    {
        return Read64(bytes, PublicationRevisionOffset);
    }

    internal static void WritePublicationRevision(Span<byte> bytes, ulong value)
    {
        Write64(bytes, PublicationRevisionOffset, value);
    }

    internal static ulong ReadGeneration(ReadOnlySpan<byte> bytes)
    {
        return Read64(bytes, GenerationOffset);
    }

    internal static ulong ReadProducerCreationFileTime(ReadOnlySpan<byte> bytes)
    {
        return Read64(bytes, ProducerCreationFileTimeOffset);
    }

    internal static void WriteGeneration(Span<byte> bytes, ulong value)
    {
        Write64(bytes, GenerationOffset, value);
    }

    internal static ulong ReadDescriptorSequence(ReadOnlySpan<byte> bytes, int slot)
    {
        return Read64(bytes, Descriptor(slot));
    }

    internal static void WriteDescriptorSequence(Span<byte> bytes, int slot, ulong value)
    {
        Write64(bytes, Descriptor(slot), value);
    }

    internal static long ReadDescriptorCaptureTimestamp(ReadOnlySpan<byte> bytes, int slot)
    {
        // The timestamp is stored as its raw 64 bits, so the casts carry negative values through
        // both ways unchanged.
        return (long)Read64(bytes, Descriptor(slot) + DescriptorCaptureTimestampOffset);
    }

    internal static void WriteDescriptorCaptureTimestamp(
        Span<byte> bytes,
        int slot,
        long value)
    {
        Write64(bytes, Descriptor(slot) + DescriptorCaptureTimestampOffset, (ulong)value);
    }

    internal static ulong ReadDescriptorCommitQpc100ns(ReadOnlySpan<byte> bytes, int slot)
    {
        return Read64(bytes, Descriptor(slot) + DescriptorCommitQpc100nsOffset);
    }

    internal static void WriteDescriptorCommitQpc100ns(
        Span<byte> bytes,
        int slot,
        ulong value)
    {
        Write64(bytes, Descriptor(slot) + DescriptorCommitQpc100nsOffset, value);
    }

    internal static uint ReadDescriptorFlags(ReadOnlySpan<byte> bytes, int slot)
    {
        return Read32(bytes, Descriptor(slot) + DescriptorFlagsOffset);
    }

    internal static void WriteDescriptorFlags(Span<byte> bytes, int slot, uint value)
    {
        Write32(bytes, Descriptor(slot) + DescriptorFlagsOffset, value);
    }

    private static int Descriptor(int slot)
    {
        // The uint cast also rejects negative slots, since −1 becomes 4294967295; valid slots map
        // to 256, 288 and 320.
        if ((uint)slot >= TransportConstants.SlotCount)
        {
            throw new ArgumentOutOfRangeException(nameof(slot));
        }

        return TransportConstants.DescriptorOffset + slot * TransportConstants.DescriptorSize;
    }

    /// <summary>
    /// Fields are little-endian whatever the host's byte order; reading throws if fewer than four
    /// or eight bytes remain past the offset.
    /// </summary>
    private static uint Read32(ReadOnlySpan<byte> bytes, int offset) =>
        BinaryPrimitives.ReadUInt32LittleEndian(bytes[offset..]);

    private static ulong Read64(ReadOnlySpan<byte> bytes, int offset) =>
        BinaryPrimitives.ReadUInt64LittleEndian(bytes[offset..]);

    private static void Write32(Span<byte> bytes, int offset, uint value) =>
        BinaryPrimitives.WriteUInt32LittleEndian(bytes[offset..], value);

    private static void Write64(Span<byte> bytes, int offset, ulong value) =>
        BinaryPrimitives.WriteUInt64LittleEndian(bytes[offset..], value);
}
