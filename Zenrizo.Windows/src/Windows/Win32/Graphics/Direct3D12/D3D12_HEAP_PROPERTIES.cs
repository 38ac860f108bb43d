using System;
using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_HEAP_PROPERTIES
{
    internal D3D12_HEAP_TYPE Type;
    internal D3D12_CPU_PAGE_PROPERTY CPUPageProperty;
    internal D3D12_MEMORY_POOL MemoryPoolPreference;
    internal uint CreationNodeMask;
    internal uint VisibleNodeMask;
}
