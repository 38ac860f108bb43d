using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Pipeline;

/// <summary>Leaves a captured frame unchanged (the test framing).</summary>
internal sealed class NoFramingAdjuster : IFramingAdjuster
{
    /// <summary>Does nothing.</summary>
    public void Apply(CapturedFrame frame, CompositionSettings settings)
    {
    }
}
