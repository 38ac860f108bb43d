/*
 * Locates a root descriptor (CBV, SRV or UAV) by shader register and register space.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_ROOT_DESCRIPTOR
{
	internal uint ShaderRegister;

	internal uint RegisterSpace;
}
