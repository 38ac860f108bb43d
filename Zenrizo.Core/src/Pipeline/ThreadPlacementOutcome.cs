/*
 * Thread placement results; NotRequested is zero and therefore the default.
 */
namespace Zenrizo.Core.Pipeline;

internal enum ThreadPlacementOutcome
{
    NotRequested,
    PerformanceCores
}
