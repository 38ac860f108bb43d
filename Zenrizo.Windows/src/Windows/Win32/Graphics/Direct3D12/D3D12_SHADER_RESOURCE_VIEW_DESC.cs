/*
 * Describes a shader resource view as a tagged union: ViewDimension selects which Anonymous member
 * applies, Format sets how elements are interpreted, and Shader4ComponentMapping reorders the
 * components a shader sees. Only the member matching ViewDimension should be filled or read, since
 * every member shares the same bytes.
 */
using System.Runtime.InteropServices;
using Windows.Win32.Graphics.Dxgi.Common;
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_SHADER_RESOURCE_VIEW_DESC
{
	/// <summary>
	/// Every member sits at offset 0, so the union is as large as its largest member and writing
	/// one member overwrites the bytes of the others.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
	internal struct _Anonymous_e__Union
	{
		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_BUFFER_SRV Buffer;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEX1D_SRV Texture1D;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEX1D_ARRAY_SRV Texture1DArray;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEX2D_SRV Texture2D;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEX2D_ARRAY_SRV Texture2DArray;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEX2DMS_SRV Texture2DMS;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEX2DMS_ARRAY_SRV Texture2DMSArray;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEX3D_SRV Texture3D;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEXCUBE_SRV TextureCube;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_TEXCUBE_ARRAY_SRV TextureCubeArray;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_RAYTRACING_ACCELERATION_STRUCTURE_SRV RaytracingAccelerationStructure;

		[global::System.Runtime.InteropServices.FieldOffset(0)]
		internal global::Windows.Win32.Graphics.Direct3D12.D3D12_BUFFER_SRV_BYTE_OFFSET BufferByteOffset;
	}

	internal global::Windows.Win32.Graphics.Dxgi.Common.DXGI_FORMAT Format;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_SRV_DIMENSION ViewDimension;

	/// <summary>
	/// Packs four 3-bit source selectors at bits 0, 3, 6 and 9 with bit 12 set; the identity order
	/// 0,1,2,3 encodes as 0 + 8 + 128 + 1536 + 4096 = 5768, so a zero value is not the identity
	/// mapping.
	/// </summary>
	internal uint Shader4ComponentMapping;

	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_SHADER_RESOURCE_VIEW_DESC._Anonymous_e__Union Anonymous;

}
