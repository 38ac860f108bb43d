/*
 * Cursor handle held as a raw pointer. It converts implicitly to nint and explicitly back from it.
 */
namespace Windows.Win32.UI.WindowsAndMessaging;

internal readonly unsafe struct HCURSOR
{
    internal readonly void* Value;

    internal HCURSOR(nint value) => this.Value = (void*)value;

    public static implicit operator nint(HCURSOR value) => (nint)value.Value;

    public static explicit operator HCURSOR(nint value) => new HCURSOR(value);
}
