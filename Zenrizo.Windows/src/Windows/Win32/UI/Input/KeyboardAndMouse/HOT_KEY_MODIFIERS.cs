/*
 * Modifier bit flags for RegisterHotKey, held as an unsigned 32-bit value.
 */
namespace Windows.Win32.UI.Input.KeyboardAndMouse;

[global::System.Flags]
internal enum HOT_KEY_MODIFIERS : uint
{
}
