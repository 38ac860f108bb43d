/*
 * Recording states; Idle is explicitly zero, and the rest follow as 1 to 5.
 */
namespace Zenrizo.Core.Recording;

internal enum RecordingState
{
    Idle = 0,
    Preparing,
    Countdown,
    Recording,
    Paused,
    Finalizing
}
