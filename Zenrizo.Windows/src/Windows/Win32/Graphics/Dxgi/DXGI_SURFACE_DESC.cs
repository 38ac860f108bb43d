/*
 * Surface width, height, format and sample description, in native field order.
 */
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

internal struct DXGI_SURFACE_DESC
{
    internal uint Width;

    internal uint Height;

    internal DXGI_FORMAT Format;

    internal DXGI_SAMPLE_DESC SampleDesc;
}
