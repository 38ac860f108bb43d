/*
 * Present options held as raw pointers; DirtyRectsCount gives how many RECTs pDirtyRects points
 * to.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi;

internal unsafe struct DXGI_PRESENT_PARAMETERS
{
    internal uint DirtyRectsCount;

    internal RECT* pDirtyRects;

    internal RECT* pScrollRect;

    internal POINT* pScrollOffset;
}
