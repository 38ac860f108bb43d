namespace Windows.Win32.Foundation;

/// <summary>
/// The 32-bit Win32 boolean: zero is false and any other value is true, so it converts to bool by
/// testing against zero rather than against 1.
/// </summary>
internal readonly struct BOOL
{
    internal readonly int Value;

    internal BOOL(int value) => this.Value = value;

    internal BOOL(bool value) => this.Value = value ? 1 : 0;

    public static implicit operator bool(BOOL value) => value.Value != 0;

    public static implicit operator BOOL(bool value) => new BOOL(value);

    /// <summary>
    /// Some functions return more than two states in a BOOL (GetMessage returns -1 on error), so
    /// the raw value stays readable as an int.
    /// </summary>
    public static implicit operator int(BOOL value) => value.Value;

    public static explicit operator BOOL(int value) => new BOOL(value);
}
