using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Core.Pipeline;

/// <summary>Why a pipeline run stopped, with the error to show.</summary>
internal sealed record PipelineFault(FaultReason Reason, ZenrizoError Error);
