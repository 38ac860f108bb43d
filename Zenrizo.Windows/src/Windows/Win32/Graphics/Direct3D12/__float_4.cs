/*
 * Four floats stored inline, matching a native float[4] field.
 */
using System.Runtime.CompilerServices;

namespace Windows.Win32.Graphics.Direct3D12;

[InlineArray(4)]
internal struct __float_4
{
    public float e0;
}
