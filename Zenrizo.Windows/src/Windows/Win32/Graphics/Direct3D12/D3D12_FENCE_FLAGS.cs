/*
 * Fence creation bits 1, 2 and 4, which can be combined; for example, SHARED plus NON_MONITORED is
 * 5.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.FlagsAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_FENCE_FLAGS : int
{
    D3D12_FENCE_FLAG_NONE = 0,

    D3D12_FENCE_FLAG_SHARED = 1,

    D3D12_FENCE_FLAG_SHARED_CROSS_ADAPTER = 2,

    D3D12_FENCE_FLAG_NON_MONITORED = 4,
}
