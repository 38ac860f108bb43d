/*
 * Extended window style flags. WS_EX_LEFT is zero, so no bits are set.
 */
namespace Windows.Win32.UI.WindowsAndMessaging;

[global::System.Flags]
internal enum WINDOW_EX_STYLE : uint
{
    WS_EX_LEFT = 0x00000000,
}
