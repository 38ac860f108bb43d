using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

internal static unsafe partial class PInvoke
{
    /// <summary>
    /// WM_HOTKEY for the chord is posted to hWnd's thread; fails with ERROR_HOTKEY_ALREADY_REGISTERED
    /// (1409) when another program holds the chord.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern BOOL RegisterHotKey([Optional] HWND hWnd, int id, HOT_KEY_MODIFIERS fsModifiers, uint vk);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern BOOL UnregisterHotKey([Optional] HWND hWnd, int id);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "PostMessageW", SetLastError = true)]
    internal static extern BOOL PostMessage([Optional] HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    /// <summary>
    /// Returns the class atom, or zero on failure. The struct is marshalled, which turns its
    /// WNDPROC delegate into a native function pointer.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterClassExW", SetLastError = true)]
    internal static extern ushort RegisterClassEx(in WNDCLASSEXW param0);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "CreateWindowExW", SetLastError = true)]
    internal static extern HWND CreateWindowEx(WINDOW_EX_STYLE dwExStyle, [Optional] PCWSTR lpClassName, [Optional] PCWSTR lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, [Optional] HWND hWndParent, [Optional] HMENU hMenu, [Optional] HINSTANCE hInstance, [Optional] void* lpParam);

    /// <summary>
    /// Strings are pinned and the SafeHandles held (AddRef) for the call; a null SafeHandle passes a
    /// null handle. Passing HWND_MESSAGE (-3) as the parent makes a message-only window.
    /// </summary>
    internal static HWND CreateWindowEx(WINDOW_EX_STYLE dwExStyle, string lpClassName, string lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, HWND hWndParent, SafeHandle? hMenu, SafeHandle? hInstance, void* lpParam)
    {
        bool menuAddRef = false;
        bool instanceAddRef = false;
        try
        {
            fixed (char* className = lpClassName)
            fixed (char* windowName = lpWindowName)
            {
                HMENU menu = default;
                if (hMenu is not null)
                {
                    hMenu.DangerousAddRef(ref menuAddRef);
                    menu = (HMENU)hMenu.DangerousGetHandle();
                }

                HINSTANCE instance = default;
                if (hInstance is not null)
                {
                    hInstance.DangerousAddRef(ref instanceAddRef);
                    instance = (HINSTANCE)hInstance.DangerousGetHandle();
                }

                return CreateWindowEx(dwExStyle, className, windowName, dwStyle, X, Y, nWidth, nHeight, hWndParent, menu, instance, lpParam);
            }
        }
        finally
        {
            if (menuAddRef)
            {
                hMenu!.DangerousRelease();
            }
            if (instanceAddRef)
            {
                hInstance!.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Blocks until a message arrives. Returns nonzero for a message, 0 for WM_QUIT and -1 on error,
    /// so callers read the result as an int.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetMessageW", SetLastError = true)]
    internal static extern BOOL GetMessage(out MSG lpMsg, [Optional] HWND hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

    [DllImport("USER32.dll", ExactSpelling = true)]
    internal static extern BOOL TranslateMessage(in MSG lpMsg);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DispatchMessageW")]
    internal static extern LRESULT DispatchMessage(in MSG lpMsg);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern BOOL DestroyWindow(HWND hWnd);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "UnregisterClassW", SetLastError = true)]
    internal static extern BOOL UnregisterClass(PCWSTR lpClassName, [Optional] HINSTANCE hInstance);

    /// <summary>
    /// Fails while a window of the class still exists, so windows are destroyed first.
    /// </summary>
    internal static BOOL UnregisterClass(string lpClassName, SafeHandle? hInstance)
    {
        bool instanceAddRef = false;
        try
        {
            fixed (char* className = lpClassName)
            {
                HINSTANCE instance = default;
                if (hInstance is not null)
                {
                    hInstance.DangerousAddRef(ref instanceAddRef);
                    instance = (HINSTANCE)hInstance.DangerousGetHandle();
                }

                return UnregisterClass(className, instance);
            }
        }
        finally
        {
            if (instanceAddRef)
            {
                hInstance!.DangerousRelease();
            }
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DefWindowProcW")]
    internal static extern LRESULT DefWindowProc(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    /// <summary>
    /// Posts WM_QUIT to the calling thread's queue, which ends its GetMessage loop.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true)]
    internal static extern void PostQuitMessage(int nExitCode);
}
