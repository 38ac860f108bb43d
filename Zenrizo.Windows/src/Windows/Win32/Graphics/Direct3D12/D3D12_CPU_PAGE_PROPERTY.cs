/*
 * CPU page caching choice for a custom heap; UNKNOWN is zero, so a zeroed description selects it.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_CPU_PAGE_PROPERTY : int
{
    D3D12_CPU_PAGE_PROPERTY_UNKNOWN = 0,

    D3D12_CPU_PAGE_PROPERTY_NOT_AVAILABLE = 1,

    D3D12_CPU_PAGE_PROPERTY_WRITE_COMBINE = 2,

    D3D12_CPU_PAGE_PROPERTY_WRITE_BACK = 3,
}
