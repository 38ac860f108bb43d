/*
 * Points to NumDescriptorRanges ranges that together form one descriptor table; that array must
 * stay in place while native code reads it.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_ROOT_DESCRIPTOR_TABLE
{
	internal uint NumDescriptorRanges;

	internal unsafe global::Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_RANGE* pDescriptorRanges;
}
