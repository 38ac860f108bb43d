namespace Windows.Win32.System.Com;

[global::System.Flags]
internal enum COINIT
{
    /// <summary>
    /// Joins the process-wide multithreaded apartment; objects may then be called from any thread
    /// in it.
    /// </summary>
    COINIT_MULTITHREADED = 0,
}
