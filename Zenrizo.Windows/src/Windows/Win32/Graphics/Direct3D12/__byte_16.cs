/*
 * Sixteen bytes stored inline as a fixed-size array inside an enclosing struct.
 */
using System.Runtime.CompilerServices;

namespace Windows.Win32.Graphics.Direct3D12;

[InlineArray(16)]
internal struct __byte_16
{
    public byte e0;
}
