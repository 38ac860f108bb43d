/*
 * Buffer range for a render target view, counted in elements from FirstElement.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_BUFFER_RTV
{
    internal ulong FirstElement;

    internal uint NumElements;
}
