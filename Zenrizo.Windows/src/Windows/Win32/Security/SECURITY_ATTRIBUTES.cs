using Windows.Win32.Foundation;

namespace Windows.Win32.Security;

internal struct SECURITY_ATTRIBUTES
{
    /// <summary>
    /// Must be set to the size of this struct, which the callee uses to check the version.
    /// </summary>
    internal uint nLength;

    /// <summary>
    /// Null gives the object the default security descriptor of the calling token.
    /// </summary>
    internal unsafe void* lpSecurityDescriptor;

    internal BOOL bInheritHandle;
}
