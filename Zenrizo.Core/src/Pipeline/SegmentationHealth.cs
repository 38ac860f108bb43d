namespace Zenrizo.Core.Pipeline;

/// <summary>Values 1 to 3 are what PipelineRunContext stores: initial, success, failure.</summary>
internal enum SegmentationHealth
{
    Inactive = 1,
    Healthy = 2,
    Failing = 3
}
