namespace Windows.Win32.Foundation;

/// <summary>
/// Kernel object handle, pointer-sized; the null and INVALID_HANDLE_VALUE (-1) values are both possible.
/// </summary>
internal readonly unsafe struct HANDLE
{
    internal readonly void* Value;

    internal HANDLE(nint value) => this.Value = (void*)value;

    public static implicit operator nint(HANDLE value) => (nint)value.Value;

    public static explicit operator HANDLE(nint value) => new HANDLE(value);
}
