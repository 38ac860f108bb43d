/*
 * Class style bit flags, held unsigned in WNDCLASSEXW.style.
 */
namespace Windows.Win32.UI.WindowsAndMessaging;

[global::System.Flags]
internal enum WNDCLASS_STYLES : uint
{
}
