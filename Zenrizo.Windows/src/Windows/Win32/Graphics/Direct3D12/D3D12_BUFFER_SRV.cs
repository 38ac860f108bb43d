/*
 * Element range of a buffer for a shader resource view, with the structure stride and a raw-access
 * flag.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_BUFFER_SRV
{
    internal ulong FirstElement;

    internal uint NumElements;

    internal uint StructureByteStride;

    internal D3D12_BUFFER_SRV_FLAGS Flags;
}
