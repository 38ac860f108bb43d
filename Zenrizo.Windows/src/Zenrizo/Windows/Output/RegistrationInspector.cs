/*
 * Decides whether a COM class is registered to this application's copy of a DLL. It reads the
 * default value of the class's InprocServer32 key, under the 64-bit classes root or an injected
 * registry root. A fully qualified path that matches the copy in the app's native folder, ignoring
 * case, is Registered; any other path, including a relative one, is RegisteredElsewhere.
 */
using System.IO;
using Microsoft.Win32;

namespace Zenrizo.Windows.Output;

internal sealed class RegistrationInspector
{
    /// <summary>
    /// Only the self-opened classes root is disposed; an injected root is left open.
    /// </summary>
    private readonly RegistryKey? registryRoot;

    public RegistrationInspector(string? appDirectory = null, RegistryKey? registryRoot = null)
    {
        this.registryRoot = registryRoot;
        AppDirectory = Path.GetFullPath(appDirectory ?? AppContext.BaseDirectory);
    }

    internal string AppDirectory { get; }
    internal string DllPath(string dllFileName) => Path.Combine(AppDirectory, "native", dllFileName);

    internal RegistrationState Inspect(Guid classId, string dllFileName)
    {
        try
        {
            using RegistryKey? userRoot = registryRoot is null ? RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64) : null;
            using RegistryKey? key = (registryRoot ?? userRoot!).OpenSubKey($"CLSID\\{classId:B}\\InprocServer32");
            // A missing key, a non-string or blank value, or any of the listed exceptions gives
            // NotRegistered.
            if (key?.GetValue(null) is not string value || string.IsNullOrWhiteSpace(value)) return RegistrationState.NotRegistered;
            // Surrounding spaces and quotes are stripped, so a quoted path compares like the bare
            // path.
            value = value.Trim().Trim('"');
            return Path.IsPathFullyQualified(value) && string.Equals(Path.GetFullPath(value), Path.GetFullPath(DllPath(dllFileName)), StringComparison.OrdinalIgnoreCase)
                ? RegistrationState.Registered : RegistrationState.RegisteredElsewhere;
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or System.Security.SecurityException or ArgumentException or NotSupportedException)
        {
            return RegistrationState.NotRegistered;
        }
    }
}
