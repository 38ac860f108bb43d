/*
 * Identifies the driver that produced serialized data: a GUID plus 16 inline opaque bytes, 32
 * bytes in all.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_SERIALIZED_DATA_DRIVER_MATCHING_IDENTIFIER
{
	internal global::System.Guid DriverOpaqueGUID;

	internal global::Windows.Win32.Graphics.Direct3D12.__byte_16 DriverOpaqueVersioningData;
}
