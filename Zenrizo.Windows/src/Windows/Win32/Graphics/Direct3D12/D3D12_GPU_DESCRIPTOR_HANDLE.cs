using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_GPU_DESCRIPTOR_HANDLE
{
    internal ulong ptr;
}
