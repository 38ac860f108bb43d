/*
 * Reads MipLevels mips from MostDetailedMip over a slice range; uint.MaxValue means all remaining
 * mips, and a clamp of 0 applies none.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_TEX1D_ARRAY_SRV
{
	internal uint MostDetailedMip;

	internal uint MipLevels;

	internal uint FirstArraySlice;

	internal uint ArraySize;

	internal float ResourceMinLODClamp;
}
