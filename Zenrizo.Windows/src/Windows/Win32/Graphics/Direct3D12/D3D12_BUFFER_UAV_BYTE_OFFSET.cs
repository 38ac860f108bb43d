/*
 * Variant of D3D12_BUFFER_UAV that gives the viewed range as a byte offset and byte size instead
 * of element counts.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_BUFFER_UAV_BYTE_OFFSET
{
    internal ulong Offset;

    internal ulong Size;

    internal uint StructureByteStride;

    internal ulong CounterOffsetInBytes;

    internal D3D12_BUFFER_UAV_FLAGS Flags;
}
