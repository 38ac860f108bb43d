using System.Buffers.Binary;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Transport;

/// <summary>
/// The output modes a virtual-camera backend advertises. The same little-endian bytes go into the
/// shared header at byte 512 and onto the virtual camera under <see cref="AttributeId"/>: a 32-byte
/// catalog header (version, header size, entry size, mode count, default index, flags, slot
/// capacity, reserved zero), then one 16-byte entry per mode (width, height, fps numerator,
/// denominator). Equality compares values.
/// </summary>
internal sealed class OutputModeCatalog : IEquatable<OutputModeCatalog>
{
    internal const uint Version = 1;
    internal const int HeaderSize = 32;
    internal const int EntrySize = 16;
    internal const int MaximumModes = 128;

    /// <summary>Blob attribute that carries <see cref="ToBytes"/> to the virtual camera source.</summary>
    internal static readonly Guid AttributeId = new("42bd09e6-42c7-4eed-9306-192056d202c3");

    /// <summary>The catalog assumed when none is configured: 720p30 and 1080p30 in one slot size.</summary>
    internal static OutputModeCatalog Fallback { get; } = new(
        [OutputProfile.Profile720p30, OutputProfile.Profile1080p30],
        0,
        OutputCatalogFlags.Cached);

    private readonly OutputProfile[] _modes;

    internal OutputModeCatalog(IReadOnlyList<OutputProfile> modes, int defaultIndex, OutputCatalogFlags flags)
    {
        ArgumentNullException.ThrowIfNull(modes);
        if (modes.Count is 0 or > MaximumModes)
            throw new ArgumentOutOfRangeException(nameof(modes));
        ArgumentOutOfRangeException.ThrowIfNegative(defaultIndex);
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(defaultIndex, modes.Count);
        _modes = [.. modes];
        foreach (OutputProfile mode in _modes)
            ArgumentNullException.ThrowIfNull(mode, nameof(modes));
        DefaultIndex = defaultIndex;
        Flags = flags;
        SlotCapacity = _modes.Max(SharedFrameHeader.GetAlignedPayloadSize);
    }

    internal IReadOnlyList<OutputProfile> Modes => _modes;
    internal int DefaultIndex { get; }
    internal OutputCatalogFlags Flags { get; }

    /// <summary>The largest page-aligned BGRA payload of any mode; every slot gets this size.</summary>
    internal int SlotCapacity { get; }

    internal long SectionSize => TransportConstants.DataOffset + (long)TransportConstants.SlotCount * SlotCapacity;

    internal int ByteLength => HeaderSize + EntrySize * _modes.Length;

    internal bool Contains(OutputProfile profile) => Array.IndexOf(_modes, profile) >= 0;

    internal void Write(Span<byte> destination)
    {
        if (destination.Length < ByteLength)
            throw new ArgumentException("The destination is shorter than the catalog.", nameof(destination));
        Span<byte> bytes = destination[..ByteLength];
        bytes.Clear();
        Write32(bytes, 0, Version);
        Write32(bytes, 4, HeaderSize);
        Write32(bytes, 8, EntrySize);
        Write32(bytes, 12, (uint)_modes.Length);
        Write32(bytes, 16, (uint)DefaultIndex);
        Write32(bytes, 20, (uint)Flags);
        Write32(bytes, 24, (uint)SlotCapacity);
        for (int index = 0; index < _modes.Length; index++)
        {
            int offset = HeaderSize + index * EntrySize;
            Write32(bytes, offset, (uint)_modes[index].Width);
            Write32(bytes, offset + 4, (uint)_modes[index].Height);
            Write32(bytes, offset + 8, (uint)_modes[index].FpsNumerator);
            Write32(bytes, offset + 12, (uint)_modes[index].FpsDenominator);
        }
    }

    internal byte[] ToBytes()
    {
        byte[] bytes = new byte[ByteLength];
        Write(bytes);
        return bytes;
    }

    /// <summary>
    /// Checks catalog bytes of exactly the declared length and returns the slot capacity and mode
    /// count they declare; the capacity must be the one the listed modes imply.
    /// </summary>
    internal static bool Validate(ReadOnlySpan<byte> catalog, out int slotCapacity, out int modeCount)
    {
        slotCapacity = 0;
        modeCount = 0;
        if (catalog.Length < HeaderSize)
            return false;
        uint count = Read32(catalog, 12);
        uint flags = Read32(catalog, 20);
        uint capacity = Read32(catalog, 24);
        if (Read32(catalog, 0) != Version ||
            Read32(catalog, 4) != HeaderSize ||
            Read32(catalog, 8) != EntrySize ||
            count is 0 or > MaximumModes ||
            catalog.Length != HeaderSize + EntrySize * (int)count ||
            Read32(catalog, 16) >= count ||
            (flags & ~(uint)OutputCatalogFlags.Cached) != 0 ||
            Read32(catalog, 28) != 0)
        {
            return false;
        }

        long largest = 0;
        for (int index = 0; index < (int)count; index++)
        {
            int offset = HeaderSize + index * EntrySize;
            uint width = Read32(catalog, offset);
            uint height = Read32(catalog, offset + 4);
            if (width is 0 or > int.MaxValue || height is 0 or > int.MaxValue ||
                Read32(catalog, offset + 8) is 0 or > int.MaxValue ||
                Read32(catalog, offset + 12) is 0 or > int.MaxValue)
            {
                return false;
            }

            // 64-bit arithmetic, so corrupt dimensions cannot wrap into a plausible size.
            long payload = (long)width * 4 * height;
            if (payload > Array.MaxLength)
                return false;
            long aligned = (payload + TransportConstants.PageSize - 1) /
                TransportConstants.PageSize * TransportConstants.PageSize;
            largest = Math.Max(largest, aligned);
        }

        if (capacity != largest)
            return false;
        slotCapacity = (int)capacity;
        modeCount = (int)count;
        return true;
    }

    public bool Equals(OutputModeCatalog? other) =>
        other is not null &&
        (ReferenceEquals(this, other) ||
         DefaultIndex == other.DefaultIndex && Flags == other.Flags && _modes.AsSpan().SequenceEqual(other._modes));

    public override bool Equals(object? obj) => Equals(obj as OutputModeCatalog);

    public override int GetHashCode()
    {
        HashCode hash = new();
        hash.Add(DefaultIndex);
        hash.Add(Flags);
        foreach (OutputProfile mode in _modes)
            hash.Add(mode);
        return hash.ToHashCode();
    }

    private static uint Read32(ReadOnlySpan<byte> bytes, int offset) =>
        BinaryPrimitives.ReadUInt32LittleEndian(bytes[offset..]);

    private static void Write32(Span<byte> bytes, int offset, uint value) =>
        BinaryPrimitives.WriteUInt32LittleEndian(bytes[offset..], value);
}
