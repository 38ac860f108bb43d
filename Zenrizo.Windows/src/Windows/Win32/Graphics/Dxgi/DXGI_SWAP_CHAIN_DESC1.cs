/*
 * Swap-chain settings that the CreateSwapChainFor methods read through a pointer. Unlike
 * DXGI_SWAP_CHAIN_DESC, it holds no window handle; those methods take the window as a separate
 * argument or not at all.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Dxgi;

internal struct DXGI_SWAP_CHAIN_DESC1
{
    internal uint Width;

    internal uint Height;

    internal DXGI_FORMAT Format;

    internal BOOL Stereo;

    internal DXGI_SAMPLE_DESC SampleDesc;

    internal DXGI_USAGE BufferUsage;

    internal uint BufferCount;

    internal DXGI_SCALING Scaling;

    internal DXGI_SWAP_EFFECT SwapEffect;

    internal DXGI_ALPHA_MODE AlphaMode;

    internal uint Flags;
}
