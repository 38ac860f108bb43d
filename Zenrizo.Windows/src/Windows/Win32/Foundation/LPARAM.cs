/*
 * Wraps a signed pointer-sized message value; implicit conversions both ways let nint and LPARAM
 * swap freely in calls.
 */
namespace Windows.Win32.Foundation;

/// <summary>
/// Signed pointer-sized message parameter.
/// </summary>
internal readonly struct LPARAM
{
    internal readonly nint Value;

    internal LPARAM(nint value) => this.Value = value;

    public static implicit operator nint(LPARAM value) => value.Value;

    public static implicit operator LPARAM(nint value) => new LPARAM(value);
}
