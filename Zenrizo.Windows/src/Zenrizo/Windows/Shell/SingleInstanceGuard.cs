/*
 * Uses a named mutex, requested with initial ownership, to decide whether this process is the
 * primary instance. A secondary instance signals a named auto-reset event and completes at once.
 * The primary runs a listener thread that calls activate for each signal until a stop event is
 * set; the listener then disposes both events and completes Completion. Dispose releases the mutex
 * on its owning thread and stops the listener.
 */
namespace Zenrizo.Windows.Shell;

/// <summary>
/// Owns the process-wide per-user instance mutex and lets secondary launches activate the primary.
/// </summary>
internal sealed class SingleInstanceGuard : IDisposable
{
    private readonly object _gate = new();
    private readonly Mutex _mutex;
    private readonly EventWaitHandle _activation;
    /// <summary>
    /// Assigned only for the primary instance; the secondary path never reads it.
    /// </summary>
    private readonly EventWaitHandle _stop = null!;
    private readonly TaskCompletionSource _completion =
        new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly Thread? _listener;
    private readonly int _ownerThread;
    private bool _disposed;
    private bool _handlesDisposed;
    private Exception? _activationFailure;

    /// <summary>Acquires or joins the mutex and, for a secondary instance, signals the primary.</summary>
    internal SingleInstanceGuard(
        Action activate,
        string mutexName = @"Local\ZenrizoApp",
        string eventName = @"Local\ZenrizoActivate")
    {
        ArgumentNullException.ThrowIfNull(activate);
        ArgumentException.ThrowIfNullOrWhiteSpace(mutexName);
        ArgumentException.ThrowIfNullOrWhiteSpace(eventName);
        _ownerThread = Environment.CurrentManagedThreadId;

        _activation = new EventWaitHandle(false, EventResetMode.AutoReset, eventName);
        try
        {
            _mutex = new Mutex(true, mutexName, out bool acquired);
            IsPrimaryInstance = acquired;
        }
        catch
        {
            // If creating the mutex throws, the already opened event is disposed before
            // rethrowing.
            _activation.Dispose();
            throw;
        }

        if (!IsPrimaryInstance)
        {
            _activation.Set();
            // A secondary instance has no listener, so Completion finishes immediately.
            _completion.SetResult();
            return;
        }

        _stop = new EventWaitHandle(false, EventResetMode.ManualReset);
        _listener = new Thread(() => Listen(activate)) { IsBackground = true, Name = "Zenrizo.InstanceActivation" };
        _listener.Start();
    }

    /// <summary>True if this process owns the application's single-instance slot.</summary>
    internal bool IsPrimaryInstance { get; }

    /// <summary>Signals listener termination after handles have been safely closed.</summary>
    internal Task Completion => _completion.Task;

    internal Exception? ActivationFailure => Volatile.Read(ref _activationFailure);

    private void Listen(Action activate)
    {
        WaitHandle[] handles = [_activation, _stop];
        try
        {
            // WaitAny returns 0 for an activation signal and 1 for the stop event, which ends the
            // loop.
            while (WaitHandle.WaitAny(handles) == 0)
            {
                // WaitAny prefers the lowest index when both events are set, so this check keeps
                // activate from running once Dispose has begun.
                lock (_gate)
                {
                    if (_disposed)
                    {
                        return;
                    }
                }

                try
                {
                    activate();
                }
                catch (Exception exception)
                {
                    Volatile.Write(ref _activationFailure, exception);
                }
            }
        }
        finally
        {
            lock (_gate)
            {
                // The listener closes both events under _gate, so Dispose sees _handlesDisposed
                // and never sets a closed stop event.
                _activation.Dispose();
                _stop.Dispose();
                _handlesDisposed = true;
            }

            _completion.TrySetResult();
        }
    }

    public void Dispose()
    {
        lock (_gate)
        {
            if (_disposed)
            {
                return;
            }
            // A mutex acquired at construction is owned by the constructing thread, and
            // ReleaseMutex fails on any other thread.
            if (IsPrimaryInstance && Environment.CurrentManagedThreadId != _ownerThread)
            {
                throw new InvalidOperationException(
                    "Dispose the primary instance guard on its mutex-owning startup thread.");
            }

            _disposed = true;
            if (IsPrimaryInstance)
            {
                if (!_handlesDisposed)
                {
                    _stop.Set();
                }

                _mutex.ReleaseMutex();
            }
            else
            {
                _activation.Dispose();
                _handlesDisposed = true;
            }

            _mutex.Dispose();
        }

        // Joins outside the lock because the listener's cleanup needs _gate, and caps the wait at
        // two seconds.
        _listener?.Join(TimeSpan.FromSeconds(2));
    }
}
