using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Pipeline;

/// <summary>Adjusts a captured frame in place before segmentation; a throw drops that frame.</summary>
internal interface IFramingAdjuster
{
    void Apply(CapturedFrame frame, CompositionSettings settings);
}
