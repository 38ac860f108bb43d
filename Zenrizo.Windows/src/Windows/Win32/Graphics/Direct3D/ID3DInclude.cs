/*
 * Opaque COM interface handle; its only field points at the interface's function table.
 */
namespace Windows.Win32.Graphics.Direct3D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct ID3DInclude
{
    private unsafe void** lpVtbl;
}
