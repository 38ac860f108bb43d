namespace Windows.Win32.Foundation
{
    /// <summary>
    /// Identifies a device property by format GUID plus property id; both fields are needed.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal struct DEVPROPKEY
    {
        internal global::System.Guid fmtid;

        internal uint pid;
    }

    /// <summary>
    /// 64-bit locally unique id split into halves; only HighPart is signed.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal struct LUID
    {
        internal uint LowPart;

        internal int HighPart;
    }
}
