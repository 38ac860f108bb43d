/*
 * Eight format codes held inline, matching a native array of eight.
 */
using System.Runtime.CompilerServices;

namespace Windows.Win32.Graphics.Dxgi.Common;

[InlineArray(8)]
internal struct __DXGI_FORMAT_8
{
    public DXGI_FORMAT e0;
}
