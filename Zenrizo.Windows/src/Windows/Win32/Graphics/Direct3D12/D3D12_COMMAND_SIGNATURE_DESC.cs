/*
 * Layout of indirect arguments: a byte stride, a pointer to NumArgumentDescs argument
 * descriptions, and a node mask.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_COMMAND_SIGNATURE_DESC
{
    internal uint ByteStride;

    internal uint NumArgumentDescs;

    internal unsafe D3D12_INDIRECT_ARGUMENT_DESC* pArgumentDescs;

    internal uint NodeMask;
}
