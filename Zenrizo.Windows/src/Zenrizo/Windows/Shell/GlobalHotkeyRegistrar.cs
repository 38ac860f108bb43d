/*
 * Runs a private thread that creates a hidden window and pumps its messages, so Win32 global
 * hotkeys can be registered on it and their activations handed to a callback. Callers on other
 * threads go through Invoke, which queues a command, posts a wake-up message and blocks for the
 * result. The window procedure drains that queue and routes hotkey notifications. All registration
 * state is touched only on that thread. Dispose queues a quit command and joins the thread. The
 * thread's cleanup then fails unrun commands and releases the hotkeys, the window and its class.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Settings;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Zenrizo.Windows.Shell;

/// <summary>Owns one dedicated Windows thread-message loop for Win32 global hotkeys.</summary>
internal sealed class GlobalHotkeyRegistrar : IDisposable
{
    /// <summary>
    /// A private message posted only to wake the loop thread so it drains the command queue; the
    /// hotkey message is the Win32 WM_HOTKEY notification, whose wParam carries the registered id.
    /// </summary>
    private const uint InvokeMessage = 0x8001;
    private const uint HotkeyMessage = 0x0312;
    private const int ErrorHotkeyAlreadyRegistered = 1409;
    private const uint ModAlt = 0x0001;
    private const uint ModControl = 0x0002;
    private const uint ModShift = 0x0004;
    private const uint ModWin = 0x0008;
    /// <summary>
    /// ToNative always adds this flag, so holding a chord down does not deliver repeated
    /// activations.
    /// </summary>
    private const uint ModNoRepeat = 0x4000;

    private readonly Action<int> _callback;
    private readonly object _gate = new();
    private readonly ConcurrentQueue<PendingCommand> _commands = new();
    /// <summary>
    /// Ids currently bound on the window. They are read and changed only on the loop thread (Invoke
    /// actions, the window procedure and Run's cleanup), so no lock guards them.
    /// </summary>
    private readonly HashSet<int> _registered = [];
    private readonly TaskCompletionSource _ready = new(
        TaskCreationOptions.RunContinuationsAsynchronously
    );
    private readonly Thread _thread;
    /// <summary>
    /// Keeps the delegate that is marshalled as the native window procedure alive while the window
    /// can still call it; Run's final GC.KeepAlive extends this until the window and class are
    /// gone.
    /// </summary>
    private readonly WNDPROC _windowProcedure;
    private HWND _window;
    private bool _disposed;
    private bool _stopped;
    private Exception? _callbackFailure;

    /// <summary>Creates the registrar and waits until its native window is ready.</summary>
    /// <param name="callback">Called on the dedicated thread with the activated hotkey id.</param>
    internal GlobalHotkeyRegistrar(Action<int> callback)
    {
        ArgumentNullException.ThrowIfNull(callback);
        _callback = callback;
        _windowProcedure = WindowProcedure;
        _thread = new Thread(Run) { Name = "Zenrizo.GlobalHotkeys", IsBackground = true };
        _thread.Start();
        // Blocks until Run has created the window or failed; a startup failure is rethrown here,
        // so construction does not succeed without a window.
        _ready.Task.GetAwaiter().GetResult();
    }

    /// <summary>The message window receiving activation notifications.</summary>
    internal unsafe nint WindowHandle => (nint)_window.Value;

    /// <summary>The most recent callback failure, if any.</summary>
    internal Exception? CallbackFailure => Volatile.Read(ref _callbackFailure);

    /// <summary>Converts a parsed chord to native modifier flags and virtual-key code.</summary>
    internal static (uint Modifiers, uint Key) ToNative(ShortcutChord chord)
    {
        uint modifiers = ModNoRepeat;
        if (chord.Modifiers.HasFlag(ShortcutModifiers.Alt))
        {
            modifiers |= ModAlt;
        }
        if (chord.Modifiers.HasFlag(ShortcutModifiers.Control))
        {
            modifiers |= ModControl;
        }
        if (chord.Modifiers.HasFlag(ShortcutModifiers.Shift))
        {
            modifiers |= ModShift;
        }
        if (chord.Modifiers.HasFlag(ShortcutModifiers.Win))
        {
            modifiers |= ModWin;
        }

        // A one-character key uses its character code directly as the virtual-key code. A longer
        // key skips its first character and parses the rest as n, giving 0x70 + n - 1, so "F5"
        // yields 0x74.
        uint key = chord.Key.Length == 1
            ? chord.Key[0]
            : 0x70 + uint.Parse(chord.Key.AsSpan(1), CultureInfo.InvariantCulture) - 1U;
        return (modifiers, key);
    }

    /// <summary>Registers a chord for an application-owned stable id.</summary>
    /// <param name="id">The id supplied to the callback.</param>
    /// <param name="chord">A parsed shortcut chord.</param>
    internal ZenrizoError? Register(int id, string chord)
    {
        ShortcutChord parsed = default;
        if (id is < 0 or > 0xBFFF)
        {
            throw new ArgumentOutOfRangeException(nameof(id));
        }
        if (!GlobalShortcut.TryParse(chord, ref parsed))
        {
            throw new ArgumentException(
                "Invalid global shortcut chord; a modifier is required.",
                nameof(chord)
            );
        }

        (uint modifiers, uint key) = ToNative(parsed);
        return Invoke<ZenrizoError?>(
            () =>
            {
                // Dropping any existing binding first lets a second Register replace the chord; if
                // the new registration then fails, the id is left unbound.
                Remove(id);
                if (PInvoke.RegisterHotKey(_window, id, (HOT_KEY_MODIFIERS)modifiers, key))
                {
                    _registered.Add(id);
                    return null;
                }

                // Any Win32 error other than an already-taken chord throws, and Invoke rethrows it
                // on the caller. A taken chord comes back as a ShortcutConflict error naming the
                // chord.
                int native = Marshal.GetLastWin32Error();
                if (native != ErrorHotkeyAlreadyRegistered)
                {
                    throw new Win32Exception(native);
                }

                ZenrizoError error = ZenrizoError.Create(ErrorCode.ShortcutConflict, $"RegisterHotKey: {chord}; Win32 {native}");
                return error with { UserMessage = error.UserMessage + " (" + chord + ")" };
            }
        );
    }

    /// <summary>Unregisters the application-owned id if it is currently bound.</summary>
    /// <param name="id">The id supplied to Register.</param>
    internal void Unregister(int id) => Invoke<object?>(
        () =>
        {
            Remove(id);
            return null;
        }
    );

    private void Remove(int id)
    {
        // Only tracked ids reach UnregisterHotKey, so removing an unknown or already removed id
        // does nothing.
        if (_registered.Remove(id) && !PInvoke.UnregisterHotKey(_window, id))
        {
            throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }

    private T Invoke<T>(Func<T> action)
    {
        var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        // The stopped check, the enqueue and the post all happen under _gate. Run's cleanup sets
        // _stopped under the same lock before draining, so every queued command is either run or
        // failed, and no waiting caller is stranded.
        lock (_gate)
        {
            ObjectDisposedException.ThrowIf(_disposed || _stopped, this);
            // A call made from the loop thread itself, such as inside the hotkey callback, runs
            // inline, because waiting on its own message loop would deadlock.
            if (Thread.CurrentThread == _thread)
            {
                return action();
            }

            _commands.Enqueue(new PendingCommand(
                () =>
                {
                    try
                    {
                        completion.SetResult(action());
                    }
                    catch (Exception exception)
                    {
                        completion.SetException(exception);
                    }
                },
                (Exception exception) => completion.TrySetException(exception)));
            if (!PInvoke.PostMessage(_window, InvokeMessage, default, default))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        // Waits outside the lock so other callers and Dispose are not blocked while the loop
        // thread works.
        return completion.Task.GetAwaiter().GetResult();
    }

    private unsafe void Run()
    {
        // A fresh class name per instance keeps several registrars in one process from colliding
        // in RegisterClassEx.
        string className = $"Zenrizo.Hotkeys.{Guid.NewGuid():N}";
        using FreeLibrarySafeHandle module = PInvoke.GetModuleHandle((string?)null);
        var instance = new HINSTANCE(module.DangerousGetHandle());
        ushort classAtom = 0;
        try
        {
            fixed (char* nativeClassName = className)
            {
                var windowClass = new WNDCLASSEXW
                {
                    cbSize = (uint)Marshal.SizeOf<WNDCLASSEXW>(),
                    lpfnWndProc = _windowProcedure,
                    hInstance = instance,
                    lpszClassName = nativeClassName
                };
                classAtom = PInvoke.RegisterClassEx(windowClass);
            }

            if (classAtom == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // A parent of -3 (HWND_MESSAGE) makes this a message-only window that is never shown
            // but still receives posted and hotkey messages.
            _window = PInvoke.CreateWindowEx(
                WINDOW_EX_STYLE.WS_EX_LEFT,
                className,
                string.Empty,
                WINDOW_STYLE.WS_OVERLAPPED,
                0,
                0,
                0,
                0,
                new HWND((nint)(-3)),
                null,
                module,
                null);
            if (_window.IsNull)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            _ready.SetResult();
            while (true)
            {
                // GetMessage returns 0 when the quit message from Dispose's command arrives,
                // ending the loop normally, and -1 on failure.
                int result = PInvoke.GetMessage(out MSG message, default, 0, 0);
                if (result <= 0)
                {
                    if (result < 0)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    break;
                }

                PInvoke.TranslateMessage(message);
                PInvoke.DispatchMessage(message);
            }
        }
        catch (Exception exception)
        {
            // A failure before the window was ready surfaces in the constructor; a later one is
            // exposed through CallbackFailure.
            _ready.TrySetException(exception);
            Volatile.Write(ref _callbackFailure, exception);
        }
        finally
        {
            lock (_gate)
            {
                _stopped = true;
            }
            var disposed = new ObjectDisposedException(nameof(GlobalHotkeyRegistrar),
                "The global hotkey message loop has ended.");
            // Commands queued before _stopped was set but never run fail with
            // ObjectDisposedException, which unblocks their callers.
            while (_commands.TryDequeue(out PendingCommand? command))
            {
                command.Fail(disposed);
            }
            foreach (int id in _registered)
            {
                PInvoke.UnregisterHotKey(_window, id);
            }
            _registered.Clear();
            if (!_window.IsNull)
            {
                PInvoke.DestroyWindow(_window);
            }
            if (classAtom != 0)
            {
                PInvoke.UnregisterClass(className, module);
            }

            GC.KeepAlive(_windowProcedure);
        }
    }

    private LRESULT WindowProcedure(HWND window, uint message, WPARAM wParam, LPARAM lParam)
    {
        if (message == InvokeMessage)
        {
            // One wake-up drains every queued command, so a later post that finds the queue empty
            // does nothing.
            while (_commands.TryDequeue(out PendingCommand? command))
            {
                command.Run();
            }

            return default;
        }

        if (message == HotkeyMessage)
        {
            // Activations for ids no longer in _registered are ignored.
            int id = unchecked((int)wParam.Value);
            if (_registered.Contains(id))
            {
                try
                {
                    _callback(id);
                }
                catch (Exception exception)
                {
                    // Callback exceptions are stored rather than thrown back through native
                    // dispatch; only the latest one is kept.
                    Volatile.Write(ref _callbackFailure, exception);
                }
            }

            return default;
        }

        return PInvoke.DefWindowProc(window, message, wParam, lParam);
    }

    public void Dispose()
    {
        lock (_gate)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (_stopped)
            {
                return;
            }

            // The quit request travels like any command; its Fail is a no-op because nobody waits
            // on it.
            _commands.Enqueue(new PendingCommand(() => PInvoke.PostQuitMessage(0), static _ => { }));
            if (!PInvoke.PostMessage(_window, InvokeMessage, default, default))
            {
                int native = Marshal.GetLastWin32Error();
                // A failed post is tolerated only when the loop thread has already exited.
                if (!_thread.IsAlive)
                {
                    return;
                }

                throw new Win32Exception(native);
            }
        }

        // A call from the loop thread, such as from the callback, cannot join itself; the loop
        // ends when the queued quit runs after the callback returns.
        if (Thread.CurrentThread != _thread)
        {
            _thread.Join();
        }
    }

    /// <summary>
    /// Run executes on the loop thread; Fail is called instead by Run's cleanup when the loop ends
    /// before the command runs.
    /// </summary>
    private sealed record PendingCommand(Action Run, Action<Exception> Fail);
}
