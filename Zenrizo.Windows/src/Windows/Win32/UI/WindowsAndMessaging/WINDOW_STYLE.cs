/*
 * Window style flags for CreateWindowEx. WS_OVERLAPPED is zero, so no bits are set.
 */
namespace Windows.Win32.UI.WindowsAndMessaging;

[global::System.Flags]
internal enum WINDOW_STYLE : uint
{
    WS_OVERLAPPED = 0x00000000,
}
