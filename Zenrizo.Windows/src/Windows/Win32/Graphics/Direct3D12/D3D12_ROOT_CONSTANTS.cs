/*
 * Describes root constants bound at one shader register and register space; a Num32BitValues of 4
 * spans 16 bytes.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_ROOT_CONSTANTS
{
	internal uint ShaderRegister;

	internal uint RegisterSpace;

	internal uint Num32BitValues;
}
