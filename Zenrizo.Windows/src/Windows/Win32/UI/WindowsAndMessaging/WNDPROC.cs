using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// Window procedure. Native code holds only a function pointer to the delegate, so the owner must
/// keep the delegate reachable for as long as the window class is registered.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate LRESULT WNDPROC(HWND param0, uint param1, WPARAM param2, LPARAM param3);
