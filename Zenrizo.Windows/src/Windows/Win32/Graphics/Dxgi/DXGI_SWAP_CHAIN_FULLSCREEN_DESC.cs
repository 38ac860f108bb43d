/*
 * Refresh rate, scanline order, scaling and windowed flag, which CreateSwapChainForHwnd reads
 * through an optional pointer.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

internal struct DXGI_SWAP_CHAIN_FULLSCREEN_DESC
{
    internal DXGI_RATIONAL RefreshRate;

    internal DXGI_MODE_SCANLINE_ORDER ScanlineOrdering;

    internal DXGI_MODE_SCALING Scaling;

    internal BOOL Windowed;
}
