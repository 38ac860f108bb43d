/*
 * Flags for waiting on several fences, declared without named bits.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Flags]
internal enum D3D12_MULTIPLE_FENCE_WAIT_FLAGS : int
{
}
