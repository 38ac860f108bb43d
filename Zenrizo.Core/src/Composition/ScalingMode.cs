namespace Zenrizo.Core.Composition;

/// <summary>How a source is fitted to the output; Fill is the zero value and the default.</summary>
internal enum ScalingMode
{
    Fill,
    Fit,
    /// <summary>Plain resampling to the output size (capture resizing), no aspect handling.</summary>
    NearestNeighbour
}
