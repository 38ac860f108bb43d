/*
 * GPU virtual addresses and a byte size for a stream-output buffer; BufferFilledSizeLocation
 * addresses the filled byte count.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_STREAM_OUTPUT_BUFFER_VIEW
{
	internal ulong BufferLocation;

	internal ulong SizeInBytes;

	internal ulong BufferFilledSizeLocation;
}
