/*
 * Tracks video capture devices with a Windows device watcher and republishes add, remove, update
 * and enumeration-complete notifications through the supplied post delegate. All state sits under
 * one lock. Start, Stop and Dispose each bump epoch, and a callback queued by Dispatch runs only
 * if its captured epoch is still current and the watcher is started and not disposed. Watcher
 * events are ignored unless they come from the current watcher instance. Removals and updates act
 * only on ids already in the devices map, so unknown devices raise nothing.
 */
using System.Collections.Concurrent;
using Windows.Devices.Enumeration;
using Windows.Foundation;

namespace Zenrizo.Windows.Capture;

internal sealed class WebcamWatcher : IDisposable
{
    private readonly object gate = new();
    /// <summary>
    /// Device ids compare case-insensitively, so two ids that differ only in case share one entry.
    /// </summary>
    private readonly Dictionary<string, WebcamDescriptor> devices = new(StringComparer.OrdinalIgnoreCase);
    private readonly Action<Action> post;
    private DeviceWatcher? watcher;
    private bool disposed;
    private bool started;
    private long epoch;

    internal WebcamWatcher(Action<Action> post)
    {
        this.post = post;
    }

    internal event Action<WebcamDescriptor>? Added;
    internal event Action<WebcamDescriptor>? Removed;
    internal event Action<WebcamDescriptor>? Updated;
    internal event Action? EnumerationCompleted;

    internal void Start()
    {
        lock (gate)
        {
            ObjectDisposedException.ThrowIf(disposed, this);
            if (started)
                return;

            epoch++;
            devices.Clear();
            var created = DeviceInformation.CreateWatcher(DeviceClass.VideoCapture);
            watcher = created;
            // started is set before Start runs, so events raised meanwhile, which wait on the same
            // lock, pass the started checks.
            this.started = true;
            created.Added += OnAdded;
            created.Removed += OnRemoved;
            created.Updated += OnUpdated;
            created.EnumerationCompleted += OnEnumerationCompleted;
            // If Start throws, Stop unsubscribes and resets started before the exception is
            // rethrown; the lock is re-entrant, so this nested call does not deadlock.
            try { created.Start(); }
            catch { Stop(); throw; }
        }
    }

    internal void Stop()
    {
        lock (gate)
        {
            if (!started) return;
            started = false;
            epoch++;

            var current = watcher;
            watcher = null;
            if (current is null) return;

            current.Added -= OnAdded;
            current.Removed -= OnRemoved;
            current.Updated -= OnUpdated;
            current.EnumerationCompleted -= OnEnumerationCompleted;

            // Only a watcher in the Started or EnumerationCompleted state is stopped; a watcher in
            // any other state is just unhooked.
            if (current.Status is DeviceWatcherStatus.Started or DeviceWatcherStatus.EnumerationCompleted)
                current.Stop();
        }
    }

    private void OnAdded(DeviceWatcher sender, DeviceInformation device)
    {
        lock (gate)
        {
            if (ReferenceEquals(sender, watcher))
                DispatchAdded(new WebcamDescriptor(device.Id, device.Name, device.IsDefault));
        }
    }

    /// <summary>
    /// Descriptors, whether injected or built from watcher events, are skipped when
    /// WebcamEnumerator.IsOwnCamera accepts them; a repeated id overwrites its entry and raises
    /// Added again.
    /// </summary>
    internal void DispatchAdded(WebcamDescriptor descriptor)
    {
        lock (gate)
        {
            if (disposed || !started || WebcamEnumerator.IsOwnCamera(descriptor))
                return;
            devices[descriptor.DeviceId] = descriptor;
            Dispatch(() => Added?.Invoke(descriptor));
        }
    }

    private void OnRemoved(DeviceWatcher sender, DeviceInformationUpdate update)
    {
        lock (gate)
        {
            if (disposed || !started || !ReferenceEquals(sender, watcher))
                return;
            if (!devices.Remove(update.Id, out var descriptor))
                return;
            Dispatch(() => Removed?.Invoke(descriptor));
        }
    }

    private void OnUpdated(DeviceWatcher sender, DeviceInformationUpdate update)
    {
        WebcamDescriptor changed;
        lock (gate)
        {
            if (disposed || !started || !ReferenceEquals(sender, watcher))
                return;
            if (!devices.TryGetValue(update.Id, out var descriptor))
                return;
            // Only the display-name property is applied; any other update still raises Updated,
            // carrying the unchanged descriptor.
            if (update.Properties.TryGetValue("System.ItemNameDisplay", out var name) && name is string friendlyName)
                descriptor = descriptor with { FriendlyName = friendlyName };
            devices[update.Id] = descriptor;
            changed = descriptor;
            Dispatch(() => Updated?.Invoke(changed));
        }
    }

    private void OnEnumerationCompleted(DeviceWatcher sender, object args)
    {
        lock (gate)
        {
            if (ReferenceEquals(sender, watcher))
                Dispatch(() => EnumerationCompleted?.Invoke());
        }
    }

    /// <summary>
    /// Called with gate held; the posted callback takes gate again, so event handlers run under the
    /// lock. An ObjectDisposedException from post is swallowed.
    /// </summary>
    private void Dispatch(Action callback)
    {
        if (!started || disposed)
            return;
        var currentEpoch = epoch;
        try
        {
            post(() =>
            {
                lock (gate)
                {
                    if (!disposed && started && epoch == currentEpoch)
                        callback();
                }
            });
        }
        catch (ObjectDisposedException) { }
    }

    public void Dispose()
    {
        lock (gate)
        {
            if (disposed)
                return;
            // Stop runs while disposed is still false, so the watcher is unhooked; clearing the
            // events afterwards drops every subscriber reference.
            Stop();
            disposed = true;
            epoch++;
            devices.Clear();
            Added = null;
            Removed = null;
            Updated = null;
            EnumerationCompleted = null;
        }
    }
}
