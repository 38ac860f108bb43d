using System;
using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_HEAP_DESC
{
    internal ulong SizeInBytes;
    internal D3D12_HEAP_PROPERTIES Properties;
    internal ulong Alignment;
    internal D3D12_HEAP_FLAGS Flags;
}
