/*
 * Reads MipLevels mips from MostDetailedMip; uint.MaxValue means all remaining, with LOD clamped
 * at ResourceMinLODClamp.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_TEX1D_SRV
{
	internal uint MostDetailedMip;

	internal uint MipLevels;

	internal float ResourceMinLODClamp;
}
