using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_INFO_QUEUE_FILTER_DESC
{
    internal uint NumCategories;
    internal unsafe D3D12_MESSAGE_CATEGORY* pCategoryList;
    internal uint NumSeverities;
    internal unsafe D3D12_MESSAGE_SEVERITY* pSeverityList;
    internal uint NumIDs;
    internal unsafe D3D12_MESSAGE_ID* pIDList;
}
