/*
 * Says whether descriptions form one array or an array of pointers to them.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_ELEMENTS_LAYOUT : int
{
    D3D12_ELEMENTS_LAYOUT_ARRAY = 0,

    D3D12_ELEMENTS_LAYOUT_ARRAY_OF_POINTERS = 1,
}
