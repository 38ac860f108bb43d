/*
 * Points to compiled shader bytes; BytecodeLength counts those bytes and is pointer-width.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_SHADER_BYTECODE
{
	internal unsafe void* pShaderBytecode;

	internal nuint BytecodeLength;
}
