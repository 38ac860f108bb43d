/*
 * Element range of a buffer for an unordered access view, plus the byte offset of its counter and
 * a raw flag.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_BUFFER_UAV
{
    internal ulong FirstElement;

    internal uint NumElements;

    internal uint StructureByteStride;

    internal ulong CounterOffsetInBytes;

    internal D3D12_BUFFER_UAV_FLAGS Flags;
}
