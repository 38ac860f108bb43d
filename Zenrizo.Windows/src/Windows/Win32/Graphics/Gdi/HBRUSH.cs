/*
 * Brush handle wrapper around a raw pointer; it converts implicitly to nint and only explicitly
 * back.
 */
namespace Windows.Win32.Graphics.Gdi;

internal readonly unsafe struct HBRUSH
{
    internal readonly void* Value;

    internal HBRUSH(nint value) => this.Value = (void*)value;

    public static implicit operator nint(HBRUSH value) => (nint)value.Value;

    public static explicit operator HBRUSH(nint value) => new HBRUSH(value);
}
