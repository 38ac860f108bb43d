/*
 * Whether depth writes happen: zero turns them off and one writes all bits.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_DEPTH_WRITE_MASK : int
{
    D3D12_DEPTH_WRITE_MASK_ZERO = 0,

    D3D12_DEPTH_WRITE_MASK_ALL = 1,
}
