/*
 * Which triangle faces to cull; the members start at 1, so zero matches no member.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_CULL_MODE : int
{
    D3D12_CULL_MODE_NONE = 1,

    D3D12_CULL_MODE_FRONT = 2,

    D3D12_CULL_MODE_BACK = 3,
}
