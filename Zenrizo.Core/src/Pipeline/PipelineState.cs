/*
 * Pipeline run states; Stopped is zero and therefore the default.
 */
namespace Zenrizo.Core.Pipeline;

internal enum PipelineState
{
    Stopped,
    Starting,
    Running,
    Faulted
}
