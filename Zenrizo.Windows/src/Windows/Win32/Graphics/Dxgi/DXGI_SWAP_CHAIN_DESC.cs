/*
 * Swap-chain settings that CreateSwapChain reads through a pointer, so field order and sizes must
 * match the native struct. Flags is a plain uint rather than the flag enum.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

internal struct DXGI_SWAP_CHAIN_DESC
{
    internal DXGI_MODE_DESC BufferDesc;

    internal DXGI_SAMPLE_DESC SampleDesc;

    internal DXGI_USAGE BufferUsage;

    internal uint BufferCount;

    internal HWND OutputWindow;

    internal BOOL Windowed;

    internal DXGI_SWAP_EFFECT SwapEffect;

    internal uint Flags;
}
