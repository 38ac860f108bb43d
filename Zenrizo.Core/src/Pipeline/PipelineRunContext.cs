/*
 * Holds the state one pipeline run shares across threads: options, authorization, whether the run
 * is current, and segmentation health, each read and written through Volatile so other threads see
 * updates without taking a lock. Invalidate sets the run as no longer current while holding the
 * publication gate. If the same object is also given to a PreviewToken as its gate, invalidating
 * and drawing cannot overlap. PipelineStatus is an immutable status snapshot, and
 * PipelineOperation wraps an id.
 */
namespace Zenrizo.Core.Pipeline;

internal sealed class PipelineRunContext : IDisposable
{
	private readonly CancellationTokenSource cancellation = new();
	private readonly object publicationGate;
	private PipelineOptions options;
	private int authorized;
	private int current = 1;
	/// <summary>
	/// Kept as an int so it can use Volatile, and cast to SegmentationHealth on read: it starts at
	/// 1, and each report stores 2 for success or 3 for failure.
	/// </summary>
	private int segmentationHealth = 1;
	internal IThreadPlacement ThreadPlacement { get; init; } = NoThreadPlacement.Instance;
	internal PipelineRunContext(
		long generation, PipelinePools pools, PipelineOptions options, Zenrizo.Core.Diagnostics.PipelineMetrics metrics,
		TimeProvider timeProvider, Func<Zenrizo.Core.Frames.CompositedFrame, bool, bool> tryCommit, Action validated,
		Action<PipelineFault> fault, object? publicationGate = null)
	{
		Generation = generation; Pools = pools; this.options = Normalize(options); Metrics = metrics; TimeProvider = timeProvider;
		TryCommit = tryCommit; Validated = validated; Fault = fault;
		this.publicationGate = publicationGate ?? new();
	}
	internal long Generation { get; }
	internal PipelinePools Pools { get; }
	internal PipelineOptions Options => Volatile.Read(in options);
	internal Zenrizo.Core.Diagnostics.PipelineMetrics Metrics { get; }
	internal TimeProvider TimeProvider { get; }
	internal CancellationToken Cancellation => cancellation.Token;
	internal Func<Zenrizo.Core.Frames.CompositedFrame, bool, bool> TryCommit { get; }
	internal Action Validated { get; }
	internal Action<PipelineFault> Fault { get; }
	internal SegmentationHealth SegmentationHealth => (SegmentationHealth)Volatile.Read(in segmentationHealth);
	internal void RecordSegmentationHealth(bool success)
	{
		// Once Invalidate has run, later reports are ignored, so health stays at its last value.
		if (!IsCurrent)
			return;
		Volatile.Write(ref segmentationHealth, success ? 2 : 3);
	}
	internal bool IsCurrent => Volatile.Read(in current) != 0;
	internal bool IsAuthorized => Volatile.Read(in authorized) != 0;
	internal void UpdateOptions(PipelineOptions value) => Volatile.Write(ref options, Normalize(value));
	/// <summary>
	/// Runs in the constructor and in every UpdateOptions, so Options never returns an unnormalized
	/// value. For example, OutputMirror true with FeedReplaced true is stored as false, and
	/// Composition.Tier is overwritten by the top-level Tier.
	/// </summary>
	private static PipelineOptions Normalize(PipelineOptions value) => value with
	{
		Composition = value.Composition with
		{
			Tier = value.Tier,
			OutputMirror = value.Composition.OutputMirror && !value.FeedReplaced
		}
	};
	internal void Authorize() => Volatile.Write(ref authorized, 1);
	/// <summary>
	/// Authorization can be turned back on by Authorize, but no shown member sets current back to 1
	/// after Invalidate.
	/// </summary>
	internal void SuspendPublication() => Volatile.Write(ref authorized, 0);
	internal void Invalidate()
	{
		// Taking the gate makes this wait for any code that holds the same gate to finish.
		lock (publicationGate)
			Volatile.Write(ref current, 0);
	}
	internal void Cancel() => cancellation.Cancel();
	/// <summary>
	/// Disposes only the token source; it neither cancels nor invalidates the run.
	/// </summary>
	public void Dispose() => cancellation.Dispose();
}
internal sealed record PipelineStatus(
	PipelineState State, bool OutputActive, string? DeviceId, PipelineFault? Fault,
	Zenrizo.Core.Diagnostics.ZenrizoError? Error, Zenrizo.Core.Diagnostics.MetricsSnapshot Metrics,
	Zenrizo.Core.Segmentation.InferenceTier Tier, string? ExecutionProviderName, string? CaptureModeDescription,
	Zenrizo.Core.Transport.ProducerState OutputState = Zenrizo.Core.Transport.ProducerState.Stopped,
	SegmentationHealth SegmentationHealth = SegmentationHealth.Inactive,
	AcquisitionCause AcquisitionCause = AcquisitionCause.None,
	long RunGeneration = 0, long OperationId = 0, bool FeedReplaced = false);
internal readonly record struct PipelineOperation(long Id);
// The presenter action runs while holding the shared gate, so once a token has
// been invalidated under that gate it can no longer draw.
internal sealed class PreviewToken(long generation, object? gate = null, Func<bool>? isValid = null)
{
	private readonly object gate = gate ?? new();
	private readonly Func<bool>? isValid = isValid;
	private bool current = true;
	internal long Generation { get; } = generation;
	internal bool ExecuteIfCurrent(Action display)
	{
		ArgumentNullException.ThrowIfNull(display);
		lock (gate)
		{
			// A null isValid counts as valid, because null compared with false is false.
			if (!current || isValid?.Invoke() == false)
				return false;
			display();
			return true;
		}
	}
	/// <summary>
	/// Taking the gate makes this wait for a display already in progress, and no display can start
	/// after it returns.
	/// </summary>
	internal void Invalidate() { lock (gate) current = false; }
}
