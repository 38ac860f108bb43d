/*
 * Pairs a source rectangle to sample with its destination rectangle.
 */
using SkiaSharp;

namespace Zenrizo.Core.Composition;

internal readonly record struct ScalingGeometry(SKRect Source, SKRect Destination);
