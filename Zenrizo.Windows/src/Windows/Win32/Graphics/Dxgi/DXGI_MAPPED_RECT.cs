/*
 * pBits points at the mapped pixels, and Pitch gives the bytes per row.
 */
namespace Windows.Win32.Graphics.Dxgi;

internal unsafe struct DXGI_MAPPED_RECT
{
    internal int Pitch;

    internal byte* pBits;
}
