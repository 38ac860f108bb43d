namespace Windows.Win32.Foundation;

/// <summary>
/// Pointer to a constant NUL-terminated UTF-16 string; the callee only reads it.
/// </summary>
internal readonly unsafe struct PCWSTR
{
    internal readonly char* Value;

    internal PCWSTR(char* value) => this.Value = value;

    public static implicit operator char*(PCWSTR value) => value.Value;

    public static implicit operator PCWSTR(char* value) => new PCWSTR(value);
}
