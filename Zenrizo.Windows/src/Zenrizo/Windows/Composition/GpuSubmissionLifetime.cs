/*
 * Tracks one GPU submission's fence value and runs its release callback at most once, after the
 * fence is reached. MarkSubmitted records the value. Wait blocks up to five seconds and disables
 * the guard on timeout. Dispose either releases the submission or, while the fence is unreached,
 * parks itself in the guard for a later TryRetire.
 */
namespace Zenrizo.Windows.Composition;

internal sealed class GpuSubmissionLifetime : IDisposable
{
    internal const int CompletionTimeoutMilliseconds = 5000;

    private readonly IGpuCompletionSource source;
    private readonly GpuSubmissionGuard guard;
    private readonly Action release;
    /// <summary>
    /// Captured at construction; TryRetire refuses on any other thread, so parked work is released
    /// only from the creating thread.
    /// </summary>
    private readonly int ownerThread = Environment.CurrentManagedThreadId;
    private readonly AutoResetEvent completion = new(false);
    private ulong value;
    private bool submitted;
    private bool released;

    internal GpuSubmissionLifetime(IGpuCompletionSource source, GpuSubmissionGuard guard, Action release)
    {
        this.source = source;
        this.guard = guard;
        this.release = release;
    }

    internal bool RetainsOwner { get; private set; }

    internal AutoResetEvent Completion => completion;

    internal void MarkSubmitted(ulong fenceValue)
    {
        guard.VerifyAdmission();
        value = fenceValue;
        submitted = true;
    }

    internal void Wait()
    {
        if (!source.Wait(completion, value, CompletionTimeoutMilliseconds))
        {
            guard.Disable();
            throw new TimeoutException("GPU composition did not complete within five seconds.");
        }
        if (!source.IsComplete(value))
            throw new InvalidOperationException("GPU fence completion was not reached.");
        // Cleared so that a later Dispose releases without checking the fence.
        submitted = false;
    }

    public void Dispose()
    {
        if (released)
            return;
        lock (guard.SyncRoot)
        {
            // Parked instances keep RetainsOwner true and are not released here.
            if (submitted && !source.IsComplete(value))
            {
                RetainsOwner = true;
                guard.Park(this);
                return;
            }
            Release();
        }
    }

    internal bool TryRetire()
    {
        if (Environment.CurrentManagedThreadId != ownerThread || !source.IsComplete(value))
            return false;
        Release();
        return true;
    }

    private void Release()
    {
        if (released)
            return;
        released = true;
        release();
        completion.Dispose();
    }
}
