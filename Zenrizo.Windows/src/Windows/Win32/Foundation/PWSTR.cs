namespace Windows.Win32.Foundation;

/// <summary>
/// Pointer to a writable UTF-16 buffer that the callee fills.
/// </summary>
internal readonly unsafe struct PWSTR
{
    internal readonly char* Value;

    internal PWSTR(char* value) => this.Value = value;

    public static implicit operator char*(PWSTR value) => value.Value;

    public static implicit operator PWSTR(char* value) => new PWSTR(value);
}
