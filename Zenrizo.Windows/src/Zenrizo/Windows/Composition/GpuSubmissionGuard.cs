/*
 * Process-wide gate for GPU composition that holds at most one parked submission, one whose fence
 * had not completed when it was disposed. Parking also disables admission for good, so later
 * VerifyAdmission calls throw. TryRetire releases the parked submission once it reports
 * completion, under the same SyncRoot lock that GpuSubmissionLifetime.Dispose takes.
 */
namespace Zenrizo.Windows.Composition;

internal sealed class GpuSubmissionGuard
{
    private GpuSubmissionLifetime? parked;
    private bool disabled;

    internal static GpuSubmissionGuard Process { get; } = new();

    internal object SyncRoot { get; } = new();

    internal bool Disabled
    {
        get
        {
            lock (SyncRoot)
                return disabled;
        }
    }

    internal int ParkedCount
    {
        get
        {
            lock (SyncRoot)
                return parked is null ? 0 : 1;
        }
    }

    internal void VerifyAdmission()
    {
        lock (SyncRoot)
        {
            if (disabled)
                throw new InvalidOperationException("GPU composition is disabled after unfinished work was parked.");
        }
    }

    internal void Disable()
    {
        lock (SyncRoot)
            disabled = true;
    }

    internal void Park(GpuSubmissionLifetime submission)
    {
        lock (SyncRoot)
        {
            disabled = true;
            // Parking the same submission twice is accepted; parking a different one throws.
            if (parked is not null && !ReferenceEquals(parked, submission))
                throw new InvalidOperationException("Only one unfinished GPU resource set may be parked.");
            parked = submission;
        }
    }

    internal void TryRetire()
    {
        lock (SyncRoot)
        {
            if (parked?.TryRetire() == true)
                parked = null;
        }
    }
}
