/*
 * Describes a buffer or texture to create; native code reads it in field order, so the fields stay
 * in this sequence. Width is 64-bit, Height 32-bit.
 */
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RESOURCE_DESC
{
    internal D3D12_RESOURCE_DIMENSION Dimension;

    internal ulong Alignment;

    internal ulong Width;

    internal uint Height;

    internal ushort DepthOrArraySize;

    internal ushort MipLevels;

    internal DXGI_FORMAT Format;

    internal DXGI_SAMPLE_DESC SampleDesc;

    internal D3D12_TEXTURE_LAYOUT Layout;

    internal D3D12_RESOURCE_FLAGS Flags;
}
