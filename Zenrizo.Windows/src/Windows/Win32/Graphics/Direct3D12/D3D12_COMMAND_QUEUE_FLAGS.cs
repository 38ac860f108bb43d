/*
 * Bit flags for command queues; the two defined bits are 1 and 2, so passing both gives 3.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.FlagsAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_COMMAND_QUEUE_FLAGS : int
{
    D3D12_COMMAND_QUEUE_FLAG_NONE = 0,

    D3D12_COMMAND_QUEUE_FLAG_DISABLE_GPU_TIMEOUT = 1,

    D3D12_COMMAND_QUEUE_FLAG_ALLOW_DYNAMIC_PRIORITY = 2,
}
