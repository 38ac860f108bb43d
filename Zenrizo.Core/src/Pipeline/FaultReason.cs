/*
 * Reason carried by PipelineFault; ProcessingFailed is its only value.
 */
namespace Zenrizo.Core.Pipeline;

internal enum FaultReason
{
    ProcessingFailed
}
