/*
 * A fixed run of eight blend descriptions, stored inline like a native array.
 */
using System.Runtime.CompilerServices;

namespace Windows.Win32.Graphics.Direct3D12;

[InlineArray(8)]
internal struct __D3D12_RENDER_TARGET_BLEND_DESC_8
{
    public D3D12_RENDER_TARGET_BLEND_DESC e0;
}
