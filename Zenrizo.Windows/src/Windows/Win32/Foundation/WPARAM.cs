/*
 * Wraps an unsigned pointer-sized message value; implicit conversions both ways let nuint values
 * pass where a WPARAM is expected.
 */
namespace Windows.Win32.Foundation;

/// <summary>
/// Unsigned pointer-sized message parameter.
/// </summary>
internal readonly struct WPARAM
{
    internal readonly nuint Value;

    internal WPARAM(nuint value) => this.Value = value;

    public static implicit operator nuint(WPARAM value) => value.Value;

    public static implicit operator WPARAM(nuint value) => new WPARAM(value);
}
