/*
 * Same settings as D3D12_BUFFER_SRV, but the viewed range is given as a byte offset and a byte
 * size.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_BUFFER_SRV_BYTE_OFFSET
{
    internal ulong Offset;

    internal ulong Size;

    internal uint StructureByteStride;

    internal D3D12_BUFFER_SRV_FLAGS Flags;
}
