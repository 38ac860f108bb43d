/*
 * State object kinds: COLLECTION is 0, RAYTRACING_PIPELINE 3 and EXECUTABLE 4; the values 1 and 2
 * name no member here.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_STATE_OBJECT_TYPE : int
{
	D3D12_STATE_OBJECT_TYPE_COLLECTION,
	D3D12_STATE_OBJECT_TYPE_RAYTRACING_PIPELINE = 3,
	D3D12_STATE_OBJECT_TYPE_EXECUTABLE = 4,
}
