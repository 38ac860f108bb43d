/*
 * Runs queued one-shot actions and an optional repeating action on one dedicated background
 * thread. Enqueue adds work and RunPeriodic installs or replaces the repeating action. The loop
 * drains every queued action before each periodic run, then sleeps up to 20 ms or until woken.
 * After Stop, queued work still finishes before Completion resolves, and exceptions from actions
 * are reported through Failed.
 */
using System.Collections.Concurrent;

namespace Zenrizo.Core.Pipeline.Stages;

/// <summary>
/// Owns deferred real-time-state setup and periodic health evaluation away
/// from both normal frame paths.
/// </summary>
internal sealed class BackgroundStage
{
    private readonly ConcurrentQueue<Action> work = [];
    private readonly AutoResetEvent wake = new(false);
    private readonly object wakeGate = new();
    private readonly Thread thread;
    private bool exited;
    private readonly TaskCompletionSource completed = new(
        TaskCreationOptions.RunContinuationsAsynchronously);
    private volatile bool stopped;
    private Action? periodic;

    internal BackgroundStage()
    {
        thread = new Thread(Run)
        {
            Name = "Zenrizo.Background",
            IsBackground = true,
            Priority = ThreadPriority.Normal
        };
        thread.Start();
    }

    internal Task Completion { get => completed.Task; }
    internal event Action<Exception>? Failed;

    internal void Enqueue(Action action)
    {
        lock (wakeGate)
        {
            ObjectDisposedException.ThrowIf(stopped || exited, this);
            work.Enqueue(action);
            wake.Set();
        }
    }

    internal void RunPeriodic(Action action)
    {
        lock (wakeGate)
        {
            ObjectDisposedException.ThrowIf(stopped || exited, this);
            Volatile.Write(ref periodic, action);
            wake.Set();
        }
    }

    internal void Stop()
    {
        lock (wakeGate)
        {
            if (stopped || exited) return;
            stopped = true;
            periodic = null;
            wake.Set();
        }
    }

    private void Run()
    {
        try
        {
            while (true)
            {
                if (work.TryDequeue(out var action))
                {
                    try { action(); }
                    catch (Exception exception) { Failed?.Invoke(exception); }
                    continue;
                }

                // The check runs under the gate, so no Enqueue can slip in between this emptiness
                // test and the exit; Enqueue throws once stopped is set.
                lock (wakeGate) if (stopped && work.IsEmpty) break;

                var current = stopped ? null : Volatile.Read(ref periodic);
                try { current?.Invoke(); }
                catch (Exception exception)
                {
                    // Drops a failing periodic action, but only if RunPeriodic has not installed a
                    // different one in the meantime.
                    Interlocked.CompareExchange(ref periodic, null, current);
                    Failed?.Invoke(exception);
                }
                // When nothing wakes the loop, the 20 ms timeout sets the pace of the periodic
                // action.
                wake.WaitOne(20);
            }
        }
        catch (Exception exception) { completed.TrySetException(exception); return; }
        finally
        {
            // Both are set together under the gate, so no caller can signal the event after it is
            // disposed.
            lock (wakeGate) { exited = true; wake.Dispose(); }
            completed.TrySetResult();
        }
    }
}
