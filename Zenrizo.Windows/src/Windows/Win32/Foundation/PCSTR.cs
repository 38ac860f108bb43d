namespace Windows.Win32.Foundation;

/// <summary>
/// Pointer to a constant NUL-terminated 8-bit (ANSI) string; the callee only reads it.
/// </summary>
internal readonly unsafe struct PCSTR
{
    internal readonly byte* Value;

    internal PCSTR(byte* value) => this.Value = value;

    public static implicit operator byte*(PCSTR value) => value.Value;

    public static implicit operator PCSTR(byte* value) => new PCSTR(value);
}
