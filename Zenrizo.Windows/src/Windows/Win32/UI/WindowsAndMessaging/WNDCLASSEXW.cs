using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// Window class description for RegisterClassEx. The procedure is a delegate field, so the struct
/// is marshalled (not pinned) and the delegate becomes a native function pointer on the way in.
/// </summary>
internal struct WNDCLASSEXW
{
    /// <summary>
    /// Must be the native size of this struct, Marshal.SizeOf rather than sizeof.
    /// </summary>
    internal uint cbSize;

    internal WNDCLASS_STYLES style;

    internal WNDPROC lpfnWndProc;

    internal int cbClsExtra;

    internal int cbWndExtra;

    internal HINSTANCE hInstance;

    internal HICON hIcon;

    internal HCURSOR hCursor;

    internal HBRUSH hbrBackground;

    internal PCWSTR lpszMenuName;

    internal PCWSTR lpszClassName;

    internal HICON hIconSm;
}
