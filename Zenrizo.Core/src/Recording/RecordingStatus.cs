/*
 * Holds a snapshot of recorder state, timing, countdown and last result.
 */
namespace Zenrizo.Core.Recording;

internal sealed record RecordingStatus(
    RecordingState State,
    TimeSpan Elapsed,
    int Countdown,
    long ResultId,
    string? SavedPath,
    string? Error);
