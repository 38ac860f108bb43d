/*
 * Monitor handle wrapper around a raw pointer. It widens implicitly to nint and is built from nint
 * only by an explicit cast.
 */
namespace Windows.Win32.Graphics.Gdi;

internal readonly unsafe struct HMONITOR
{
    internal readonly void* Value;

    internal HMONITOR(nint value) => this.Value = (void*)value;

    public static implicit operator nint(HMONITOR value) => (nint)value.Value;

    public static explicit operator HMONITOR(nint value) => new HMONITOR(value);
}
