namespace Windows.Win32.Foundation;

/// <summary>
/// Base address of a loaded module, as window classes take it.
/// </summary>
internal readonly unsafe struct HINSTANCE
{
    internal readonly void* Value;

    internal HINSTANCE(nint value) => this.Value = (void*)value;

    public static implicit operator nint(HINSTANCE value) => (nint)value.Value;

    public static explicit operator HINSTANCE(nint value) => new HINSTANCE(value);
}
