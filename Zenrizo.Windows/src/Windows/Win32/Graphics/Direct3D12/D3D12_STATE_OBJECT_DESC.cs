/*
 * Describes a state object by type and an array of NumSubobjects subobjects, which must stay fixed
 * while native code reads it.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_STATE_OBJECT_DESC
{
	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_STATE_OBJECT_TYPE Type;

	internal uint NumSubobjects;

	internal unsafe global::Windows.Win32.Graphics.Direct3D12.D3D12_STATE_SUBOBJECT* pSubobjects;
}
