// Stand-in for the Vortice.MediaFoundation package (not served here): only the members Zenrizo calls,
// each handing its work to the Media Foundation bindings of DirectNAot (real on Windows; elsewhere
// Media Foundation is absent and the calls fail).
namespace Vortice.MediaFoundation;

/// <summary>MF_SOURCE_READER_FLAG.</summary>
[Flags]
public enum SourceReaderFlag
{
    ErrorStream = 0x1,
    Endofstream = 0x2,
    NativeMediaTypeChanged = 0x10,
    CurrentMediaTypeChanged = 0x20,
}
