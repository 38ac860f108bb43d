/*
 * Checks and waits for fence values; by default, Initialize does nothing with the fence.
 */
using global::Windows.Win32.Graphics.Direct3D12;

namespace Zenrizo.Windows.Composition;

internal interface IGpuCompletionSource
{
    bool IsComplete(ulong value);

    bool Wait(AutoResetEvent completion, ulong value, int timeoutMilliseconds);

    void Initialize(ID3D12Fence fence)
    {
    }
}
