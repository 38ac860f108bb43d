/*
 * One range in a descriptor table: its kind, descriptor count, first shader register, register
 * space and offset from the start of the table.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_DESCRIPTOR_RANGE
{
    internal D3D12_DESCRIPTOR_RANGE_TYPE RangeType;

    internal uint NumDescriptors;

    internal uint BaseShaderRegister;

    internal uint RegisterSpace;

    internal uint OffsetInDescriptorsFromTableStart;
}
