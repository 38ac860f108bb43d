using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

internal static unsafe partial class PInvoke
{
    /// <summary>
    /// Looks up an already loaded module without adding a reference; a null name gives the
    /// process's own executable.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetModuleHandleW", SetLastError = true)]
    internal static extern HMODULE GetModuleHandle([Optional] PCWSTR lpModuleName);

    /// <summary>
    /// The handle does not own its module (GetModuleHandle took no reference), so disposing it
    /// never calls FreeLibrary. Invalid (zero) when the module is not loaded.
    /// </summary>
    internal static FreeLibrarySafeHandle GetModuleHandle(string? lpModuleName)
    {
        fixed (char* name = lpModuleName)
        {
            HMODULE module = GetModuleHandle((PCWSTR)name);
            return new FreeLibrarySafeHandle(module, ownsHandle: false);
        }
    }

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern BOOL FreeLibrary(HMODULE hLibModule);
}
