using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.Graphics.Dxgi;

/// <summary>
/// A fixed WCHAR[128] field. The Unicode char set keeps each char two bytes wide, so structs holding
/// it stay blittable and match the native layout.
/// </summary>
[InlineArray(128)]
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct __char_128
{
    public char e0;

    /// <summary>The characters before the first NUL, or all 128 when there is none.</summary>
    public override readonly string ToString()
    {
        ReadOnlySpan<char> text = this;
        int end = text.IndexOf('\0');
        return new string(end < 0 ? text : text[..end]);
    }
}
