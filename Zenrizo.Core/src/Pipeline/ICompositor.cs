using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Pipeline;

/// <summary>
/// Creates the next owned composited frame from one captured frame, the latest confirmed person
/// mask, the immutable background and the immutable settings of one processing step.
/// </summary>
internal interface ICompositor
{
    /// <summary>Composes into <paramref name="destination"/>.</summary>
    void Compose(
        CapturedFrame frame,
        PersonMask mask,
        BackgroundFrame background,
        CompositionSettings settings,
        CompositedFrame destination);

    /// <summary>How the last composition ran.</summary>
    public CompositionExecution Execution => default;
}
