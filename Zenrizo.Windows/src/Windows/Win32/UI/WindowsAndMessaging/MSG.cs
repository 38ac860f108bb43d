using Windows.Win32.Foundation;

namespace Windows.Win32.UI.WindowsAndMessaging;

internal struct MSG
{
    /// <summary>
    /// Null for thread messages, which are posted to the thread rather than to a window.
    /// </summary>
    internal HWND hwnd;

    internal uint message;

    internal WPARAM wParam;

    internal LPARAM lParam;

    internal uint time;

    /// <summary>
    /// Cursor position in screen coordinates when the message was posted.
    /// </summary>
    internal POINT pt;
}
