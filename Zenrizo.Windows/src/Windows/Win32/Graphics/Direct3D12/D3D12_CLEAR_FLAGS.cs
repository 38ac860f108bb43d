/*
 * Bit flags choosing what to clear: depth is 1 and stencil is 2, so clearing both passes 3.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.FlagsAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_CLEAR_FLAGS : int
{
    D3D12_CLEAR_FLAG_DEPTH = 1,

    D3D12_CLEAR_FLAG_STENCIL = 2,
}
