/*
 * Pointer-sized CPU address of one descriptor in a descriptor heap.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_CPU_DESCRIPTOR_HANDLE
{
    internal nuint ptr;
}
