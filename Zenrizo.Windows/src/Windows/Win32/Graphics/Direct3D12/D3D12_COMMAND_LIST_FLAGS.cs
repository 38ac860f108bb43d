/*
 * Flag set for command lists whose only member is the empty value zero.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.FlagsAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_COMMAND_LIST_FLAGS : int
{
    D3D12_COMMAND_LIST_FLAG_NONE = 0,
}
