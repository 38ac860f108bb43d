namespace Windows.Win32.Foundation;

/// <summary>
/// Signed pointer-sized result of a window procedure; its meaning depends on the message.
/// </summary>
internal readonly struct LRESULT
{
    internal readonly nint Value;

    internal LRESULT(nint value) => this.Value = value;

    public static implicit operator nint(LRESULT value) => value.Value;

    public static explicit operator LRESULT(nint value) => new LRESULT(value);
}
