namespace Windows.Win32.System.Com;

/// <summary>
/// Opaque token from CoIncrementMTAUsage; handing it to CoDecrementMTAUsage drops that usage count.
/// </summary>
internal readonly unsafe struct CO_MTA_USAGE_COOKIE
{
    internal readonly void* Value;

    internal CO_MTA_USAGE_COOKIE(nint value) => this.Value = (void*)value;

    public static implicit operator nint(CO_MTA_USAGE_COOKIE value) => (nint)value.Value;

    public static explicit operator CO_MTA_USAGE_COOKIE(nint value) => new CO_MTA_USAGE_COOKIE(value);
}
