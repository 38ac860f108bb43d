/*
 * Four float colour channels, in r, g, b, a order.
 */
namespace Windows.Win32.Graphics.Dxgi;

internal struct DXGI_RGBA
{
    internal float r;

    internal float g;

    internal float b;

    internal float a;
}
