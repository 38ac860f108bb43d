/*
 * Dropped-frame totals for each stage: capture, segment, compose, publish and background.
 */
namespace Zenrizo.Core.Diagnostics;

internal readonly record struct StageDropCounts(
    long Capture,
    long Segment,
    long Compose,
    long Publish,
    long Background);
