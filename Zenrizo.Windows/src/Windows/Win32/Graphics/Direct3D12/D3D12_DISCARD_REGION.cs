/*
 * Region to discard: NumRects rectangles at pRects, applied to NumSubresources subresources
 * starting at FirstSubresource.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_DISCARD_REGION
{
    internal uint NumRects;

    internal unsafe RECT* pRects;

    internal uint FirstSubresource;

    internal uint NumSubresources;
}
