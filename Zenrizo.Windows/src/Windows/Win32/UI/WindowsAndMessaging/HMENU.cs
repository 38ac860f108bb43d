namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// Menu handle; for a child window the same argument carries the child id instead.
/// </summary>
internal readonly unsafe struct HMENU
{
    internal readonly void* Value;

    internal HMENU(nint value) => this.Value = (void*)value;

    public static implicit operator nint(HMENU value) => (nint)value.Value;

    public static explicit operator HMENU(nint value) => new HMENU(value);
}
