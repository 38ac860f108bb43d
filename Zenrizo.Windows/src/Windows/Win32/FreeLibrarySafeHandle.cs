using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

/// <summary>
/// A module handle whose release calls FreeLibrary, when it owns the handle.
/// </summary>
internal class FreeLibrarySafeHandle : SafeHandle
{
    internal FreeLibrarySafeHandle(nint preexistingHandle, bool ownsHandle = true)
        : base(0, ownsHandle)
    {
        this.SetHandle(preexistingHandle);
    }

    public override bool IsInvalid => this.handle == 0;

    protected override bool ReleaseHandle() => PInvoke.FreeLibrary((HMODULE)this.handle);
}
