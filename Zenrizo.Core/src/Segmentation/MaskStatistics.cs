/*
 * Holds per-mask coverage and motion figures, plus an exception that carries a ZenrizoError and
 * uses its text as the message.
 */
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Segmentation;

internal readonly record struct MaskStatistics(double CoverageRatio, double MotionScore);

internal sealed class SegmentationException(ZenrizoError error, Exception? inner = null) : Exception(error.ToString(), inner)
{
    internal ZenrizoError Error { get; } = error;
}
