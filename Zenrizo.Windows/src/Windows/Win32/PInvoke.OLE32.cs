using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32;

internal static unsafe partial class PInvoke
{
    /// <summary>
    /// S_FALSE means the thread was already in the same apartment; it still needs its own
    /// CoUninitialize. RPC_E_CHANGED_MODE means another apartment kind is set and must be left alone.
    /// </summary>
    [DllImport("OLE32.dll", ExactSpelling = true)]
    internal static extern HRESULT CoInitializeEx([Optional] void* pvReserved, COINIT dwCoInit);

    [DllImport("OLE32.dll", ExactSpelling = true)]
    internal static extern void CoUninitialize();

    [DllImport("OLE32.dll", ExactSpelling = true)]
    internal static extern HRESULT CoIncrementMTAUsage(CO_MTA_USAGE_COOKIE* pCookie);

    /// <summary>
    /// Keeps the multithreaded apartment alive, without joining the calling thread to it, until the
    /// returned handle is disposed.
    /// </summary>
    internal static HRESULT CoIncrementMTAUsage(out CoDecrementMTAUsageSafeHandle pCookie)
    {
        CO_MTA_USAGE_COOKIE cookie = default;
        HRESULT result = CoIncrementMTAUsage(&cookie);
        // On failure the cookie stays null and the handle is invalid, so disposing it is a no-op.
        pCookie = new CoDecrementMTAUsageSafeHandle(cookie);
        return result;
    }

    [DllImport("OLE32.dll", ExactSpelling = true)]
    internal static extern HRESULT CoDecrementMTAUsage(CO_MTA_USAGE_COOKIE Cookie);
}
