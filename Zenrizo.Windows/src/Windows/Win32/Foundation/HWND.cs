namespace Windows.Win32.Foundation;

/// <summary>
/// Window handle; null means no window, which callers test with IsNull.
/// </summary>
internal readonly unsafe struct HWND
{
    internal readonly void* Value;

    internal HWND(nint value) => this.Value = (void*)value;

    internal bool IsNull => this.Value == null;

    public static implicit operator nint(HWND value) => (nint)value.Value;

    public static explicit operator HWND(nint value) => new HWND(value);
}
