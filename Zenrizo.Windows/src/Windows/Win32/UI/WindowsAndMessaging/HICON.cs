/*
 * Icon handle held as a raw pointer. It converts implicitly to nint and explicitly back from it.
 */
namespace Windows.Win32.UI.WindowsAndMessaging;

internal readonly unsafe struct HICON
{
    internal readonly void* Value;

    internal HICON(nint value) => this.Value = (void*)value;

    public static implicit operator nint(HICON value) => (nint)value.Value;

    public static explicit operator HICON(nint value) => new HICON(value);
}
