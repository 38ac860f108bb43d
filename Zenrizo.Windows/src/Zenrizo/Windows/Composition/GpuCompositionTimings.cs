/*
 * Holds five tick counts, one per named stage, as an immutable value.
 */
namespace Zenrizo.Windows.Composition;

/// <summary>
/// Being a record struct, two instances compare equal when all five counts match.
/// </summary>
internal readonly record struct GpuCompositionTimings(
	long UploadTicks,
	long BlurPreparationTicks,
	long RecordSubmitTicks,
	long WaitTicks,
	long ReadbackTicks);
