using System.Runtime.InteropServices;
using Windows.Win32.System.Com;

namespace Windows.Win32;

/// <summary>
/// Owns one MTA usage count from CoIncrementMTAUsage; release gives it back with
/// CoDecrementMTAUsage.
/// </summary>
internal class CoDecrementMTAUsageSafeHandle : SafeHandle
{
    internal CoDecrementMTAUsageSafeHandle(nint preexistingHandle, bool ownsHandle = true)
        : base(0, ownsHandle)
    {
        this.SetHandle(preexistingHandle);
    }

    public override bool IsInvalid => this.handle == 0;

    protected override bool ReleaseHandle() => PInvoke.CoDecrementMTAUsage((CO_MTA_USAGE_COOKIE)this.handle).Succeeded;
}
