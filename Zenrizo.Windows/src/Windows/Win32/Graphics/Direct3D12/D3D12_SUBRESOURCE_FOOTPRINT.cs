/*
 * Subresource layout in a buffer; RowPitch holds padded row bytes, e.g. 100 four-byte texels (400
 * bytes) round up to 512 under 256-byte copy alignment.
 */
using Windows.Win32.Graphics.Dxgi.Common;
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_SUBRESOURCE_FOOTPRINT
{
	internal global::Windows.Win32.Graphics.Dxgi.Common.DXGI_FORMAT Format;

	internal uint Width;

	internal uint Height;

	internal uint Depth;

	internal uint RowPitch;
}
