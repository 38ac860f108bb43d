/*
 * Kinds of serialized data: raytracing acceleration structure is 0, application-specific driver
 * state is 1.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_SERIALIZED_DATA_TYPE : int
{
	D3D12_SERIALIZED_DATA_RAYTRACING_ACCELERATION_STRUCTURE,
	D3D12_SERIALIZED_DATA_APPLICATION_SPECIFIC_DRIVER_STATE,
}
