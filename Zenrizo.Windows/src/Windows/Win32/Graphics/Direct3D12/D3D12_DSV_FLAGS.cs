/*
 * Read-only bits for a depth-stencil view: 1 makes depth read-only, 2 does the same for stencil,
 * and 3 covers both.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.FlagsAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_DSV_FLAGS : int
{
    D3D12_DSV_FLAG_NONE = 0,

    D3D12_DSV_FLAG_READ_ONLY_DEPTH = 1,

    D3D12_DSV_FLAG_READ_ONLY_STENCIL = 2,
}
