/*
 * One typed subobject; Type tells native code which struct pDesc points to.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_STATE_SUBOBJECT
{
	internal global::Windows.Win32.Graphics.Direct3D12.D3D12_STATE_SUBOBJECT_TYPE Type;

	internal unsafe void* pDesc;
}
