/*
 * Settings for creating a descriptor heap: its type, the number of descriptors, visibility flags
 * and a node mask.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_DESCRIPTOR_HEAP_DESC
{
    internal D3D12_DESCRIPTOR_HEAP_TYPE Type;

    internal uint NumDescriptors;

    internal D3D12_DESCRIPTOR_HEAP_FLAGS Flags;

    internal uint NodeMask;
}
