/*
 * Stream-output layout as two count-pointer pairs, declarations and buffer strides, plus the index
 * of the stream sent to the rasterizer.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_STREAM_OUTPUT_DESC
{
	internal unsafe global::Windows.Win32.Graphics.Direct3D12.D3D12_SO_DECLARATION_ENTRY* pSODeclaration;

	internal uint NumEntries;

	internal unsafe uint* pBufferStrides;

	internal uint NumStrides;

	internal uint RasterizedStream;
}
