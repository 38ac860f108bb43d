/*
 * Tile counts for one subresource; height and depth are ushort, so each caps at 65535 tiles.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_SUBRESOURCE_TILING
{
	internal uint WidthInTiles;

	internal ushort HeightInTiles;

	internal ushort DepthInTiles;

	internal uint StartTileIndexInOverallResource;
}
