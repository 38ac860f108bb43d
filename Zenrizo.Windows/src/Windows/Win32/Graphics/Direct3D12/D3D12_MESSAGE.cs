using System;
using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_MESSAGE
{
    internal D3D12_MESSAGE_CATEGORY Category;
    internal D3D12_MESSAGE_SEVERITY Severity;
    internal D3D12_MESSAGE_ID ID;
    internal unsafe byte* pDescription;
    internal nuint DescriptionByteLength;
}
