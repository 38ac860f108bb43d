namespace Windows.Win32.System.SystemInformation;

internal enum CPU_SET_INFORMATION_TYPE
{
    /// <summary>
    /// The entry's union holds CpuSet; this is the only kind Windows defines.
    /// </summary>
    CpuSetInformation = 0,
}
