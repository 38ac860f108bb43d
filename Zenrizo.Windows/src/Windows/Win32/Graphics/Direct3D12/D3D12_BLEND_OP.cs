/*
 * Blend operations as Direct3D 12 numbers them; values start at 1, so a zeroed field matches no
 * member.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_BLEND_OP : int
{
    D3D12_BLEND_OP_ADD = 1,

    D3D12_BLEND_OP_SUBTRACT = 2,

    D3D12_BLEND_OP_REV_SUBTRACT = 3,

    D3D12_BLEND_OP_MIN = 4,

    D3D12_BLEND_OP_MAX = 5,
}
