/*
 * Heap flags: zero is none, and bit 1 marks the heap as shader visible.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.FlagsAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_DESCRIPTOR_HEAP_FLAGS : int
{
    D3D12_DESCRIPTOR_HEAP_FLAG_NONE = 0,

    D3D12_DESCRIPTOR_HEAP_FLAG_SHADER_VISIBLE = 1,
}
