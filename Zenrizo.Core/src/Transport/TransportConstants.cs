/*
 * Layout sizes, timing values and object names for the frame section. SlotCapacity is 1920*1080*4
 * = 8,294,400 bytes, so SectionSize is 4096 + 3*8,294,400 = 24,887,296.
 */
namespace Zenrizo.Core.Transport;

internal static class TransportConstants
{
    /// <summary>
    /// Returns a span over constant UTF-8 data with no allocation per access; Validate compares the
    /// header's first four bytes with it.
    /// </summary>
    internal static ReadOnlySpan<byte> Magic => "MCAM"u8;
    internal const uint ProtocolVersion = 4;
    internal const int HeaderSize = 256;
    internal const int DataOffset = 4096;
    internal const int SlotCount = 3;
    internal const int DescriptorOffset = 256;
    internal const int DescriptorSize = 32;
    internal const uint PixelFormatBgra32 = 1;
    internal const int MaximumWidth = 1920;
    internal const int MaximumHeight = 1080;
    internal const int PageSize = 4096;
    internal const int SlotCapacity = MaximumWidth * MaximumHeight * 4;
    internal const int SectionSize = DataOffset + SlotCount * SlotCapacity;
    internal const int HeartbeatIntervalMilliseconds = 250;
    internal const int StaleThresholdMilliseconds = 1500;
    internal const int ReattachRetryMilliseconds = 500;
    internal const int ReaderWaitMaximumMilliseconds = 33;
    internal const int TornCopyRetries = 1;
    /// <summary>
    /// Local\ names create the objects in the current session's Windows namespace.
    /// </summary>
    internal const string DirectShowSectionName = @"Local\ZenrizoFrames";
    internal const string DirectShowEventName = @"Local\ZenrizoFrameReady";
}
