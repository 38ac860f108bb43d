/*
 * Records the byte sizes that EstimateStorage works out for one output mode: the BGRA frame, the
 * three frame pools, one ring slot, the whole ring, and the shared section. Two derived totals add
 * the pools together and then add the section.
 */
namespace Zenrizo.Core.Frames;

internal readonly record struct ModeStorageEstimate
{
    public ModeStorageEstimate(
        long FrameBytes,
        long CapturedPoolBytes,
        long MaskPoolBytes,
        long CompositedPoolBytes,
        long RingSlotCapacityBytes,
        long RingPayloadBytes,
        long SharedSectionBytes)
    {
        this.FrameBytes = FrameBytes;
        this.CapturedPoolBytes = CapturedPoolBytes;
        this.MaskPoolBytes = MaskPoolBytes;
        this.CompositedPoolBytes = CompositedPoolBytes;
        this.RingSlotCapacityBytes = RingSlotCapacityBytes;
        this.RingPayloadBytes = RingPayloadBytes;
        this.SharedSectionBytes = SharedSectionBytes;
    }

    public long FrameBytes { get; init; }
    public long CapturedPoolBytes { get; init; }
    public long MaskPoolBytes { get; init; }
    public long CompositedPoolBytes { get; init; }
    public long RingSlotCapacityBytes { get; init; }
    public long RingPayloadBytes { get; init; }
    public long SharedSectionBytes { get; init; }
    /// <summary>
    /// Checked addition, so a sum past long.MaxValue throws OverflowException instead of wrapping.
    /// </summary>
    internal long BasePoolBytes => checked(CapturedPoolBytes + MaskPoolBytes + CompositedPoolBytes);
    /// <summary>
    /// Pools plus the shared section. SharedSectionBytes already includes the ring payload and the
    /// data offset.
    /// </summary>
    internal long BasePoolAndSectionBytes => checked(BasePoolBytes + SharedSectionBytes);

    /// <summary>
    /// Lets callers use positional deconstruction, with the outputs in the same order as the
    /// constructor parameters.
    /// </summary>
    public void Deconstruct(
        out long FrameBytes,
        out long CapturedPoolBytes,
        out long MaskPoolBytes,
        out long CompositedPoolBytes,
        out long RingSlotCapacityBytes,
        out long RingPayloadBytes,
        out long SharedSectionBytes)
    {
        FrameBytes = this.FrameBytes;
        CapturedPoolBytes = this.CapturedPoolBytes;
        MaskPoolBytes = this.MaskPoolBytes;
        CompositedPoolBytes = this.CompositedPoolBytes;
        RingSlotCapacityBytes = this.RingSlotCapacityBytes;
        RingPayloadBytes = this.RingPayloadBytes;
        SharedSectionBytes = this.SharedSectionBytes;
    }
}
