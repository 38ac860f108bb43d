namespace Windows.Win32.Foundation;

/// <summary>
/// Base address of a loaded module; the same value as the module's HINSTANCE.
/// </summary>
internal readonly unsafe struct HMODULE
{
    internal readonly void* Value;

    internal HMODULE(nint value) => this.Value = (void*)value;

    public static implicit operator nint(HMODULE value) => (nint)value.Value;

    public static explicit operator HMODULE(nint value) => new HMODULE(value);
}
