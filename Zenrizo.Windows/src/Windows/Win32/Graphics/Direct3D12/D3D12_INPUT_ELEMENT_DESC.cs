using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_INPUT_ELEMENT_DESC
{
    internal Windows.Win32.Foundation.PCSTR SemanticName;
    internal uint SemanticIndex;
    internal Windows.Win32.Graphics.Dxgi.Common.DXGI_FORMAT Format;
    internal uint InputSlot;
    internal uint AlignedByteOffset;
    internal D3D12_INPUT_CLASSIFICATION InputSlotClass;
    internal uint InstanceDataStepRate;
}
