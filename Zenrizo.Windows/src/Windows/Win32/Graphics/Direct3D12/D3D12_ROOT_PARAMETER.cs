/*
 * Describes one root signature slot as a tagged union: ParameterType picks which overlapping
 * member of Anonymous is meaningful, and ShaderVisibility limits which shader stages see the slot.
 */
using System.Runtime.InteropServices;
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_ROOT_PARAMETER
{
	/// <summary>
	/// All three members start at offset 0, so writing one overwrites the others; on 64-bit the
	/// union is 16 bytes, sized by DescriptorTable's uint plus its 8-aligned pointer.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
	internal struct _Anonymous_e__Union
	{
		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_ROOT_DESCRIPTOR_TABLE DescriptorTable;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_ROOT_CONSTANTS Constants;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_ROOT_DESCRIPTOR Descriptor;
	}

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_ROOT_PARAMETER_TYPE ParameterType;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_ROOT_PARAMETER._Anonymous_e__Union Anonymous;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_SHADER_VISIBILITY ShaderVisibility;

}
