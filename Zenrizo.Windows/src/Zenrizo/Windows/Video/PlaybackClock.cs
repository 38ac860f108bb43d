/*
 * Tracks playback position in 100-nanosecond units from a TimeProvider, keeping elapsed time
 * across pause and resume, with all state behind one lock.
 */
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Frames;
namespace Zenrizo.Windows.Video;
internal sealed class PlaybackClock
{
    private readonly TimeProvider clock;
    internal PlaybackClock(TimeProvider? timeProvider=null)
    {
        clock=timeProvider??TimeProvider.System;
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(clock.TimestampFrequency);
    }
    /// <summary>
    /// accumulated holds provider ticks from finished running spans, and anchor holds the tick of
    /// the last start or resume; the clock begins paused, so Position is 0 until Start.
    /// </summary>
    private readonly object gate=new(); private long anchor, accumulated, originAdjustment; private bool paused=true;
    internal bool IsPaused { get { lock(gate) return paused; } }
    internal long Position { get { lock(gate) return PositionUnderGate(); } }
    internal void Start() { lock(gate) { accumulated=0; originAdjustment=0; anchor=clock.GetTimestamp(); paused=false; } }
    internal void Pause() { lock(gate) { if(paused) return; accumulated=checked(accumulated+Math.Max(0,clock.GetTimestamp()-anchor)); paused=true; } }
    internal void Resume() { lock(gate) { if(!paused) return; anchor=clock.GetTimestamp(); paused=false; } }
    // Recording start is an exclusive wall-clock point; at that instant the player is at the file origin.
    internal void Restart() { lock(gate) { accumulated=0; originAdjustment=0; anchor=clock.GetTimestamp(); } }
    // Under the same clock gate as Position.
    internal void AdjustOrigin(long duration100ns)
    {
        // Each adjustment moves the reported position earlier by that many 100 ns units; Position
        // clamps at 0 instead of going negative.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(duration100ns);
        lock(gate) originAdjustment=checked(originAdjustment+duration100ns);
    }
    private long PositionUnderGate()
    {
        // Int128 keeps ticks times 10,000,000 from overflowing. With a 10,000,000 Hz provider,
        // 30,000,000 accumulated ticks and a 5,000,000 adjustment give 30,000,000 - 5,000,000 =
        // 25,000,000, which is 2.5 s.
        Int128 position=(Int128)checked(accumulated+(paused?0:Math.Max(0,checked(clock.GetTimestamp()-anchor))))*10_000_000/clock.TimestampFrequency-originAdjustment;
        return position<=0 ? 0 : checked((long)position);
    }
}
