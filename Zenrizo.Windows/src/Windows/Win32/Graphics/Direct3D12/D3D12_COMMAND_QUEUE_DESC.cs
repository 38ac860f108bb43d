/*
 * Settings for creating a command queue: its list type, a signed priority, flags and a node mask.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_COMMAND_QUEUE_DESC
{
    internal D3D12_COMMAND_LIST_TYPE Type;

    internal int Priority;

    internal D3D12_COMMAND_QUEUE_FLAGS Flags;

    internal uint NodeMask;
}
