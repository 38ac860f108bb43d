using System.Runtime.InteropServices;

namespace Windows.Win32.Foundation;

/// <summary>
/// A COM status code: negative values (severity bit set) are failures, zero and positive values
/// (S_OK, S_FALSE, ...) are successes.
/// </summary>
internal readonly struct HRESULT
{
    internal readonly int Value;

    internal HRESULT(int value) => this.Value = value;

    internal bool Succeeded => this.Value >= 0;

    internal bool Failed => this.Value < 0;

    /// <summary>
    /// Throws the exception the runtime maps this code to (using the thread's error info, if any)
    /// when it is a failure; otherwise returns the code unchanged, so S_FALSE stays visible.
    /// </summary>
    internal HRESULT ThrowOnFailure()
    {
        Marshal.ThrowExceptionForHR(this.Value);
        return this;
    }

    public static implicit operator int(HRESULT value) => value.Value;

    public static explicit operator HRESULT(int value) => new HRESULT(value);
}
