// Stand-in for the Vortice.MediaFoundation package (not served here): only the members Zenrizo calls,
// each handing its work to the Media Foundation bindings of DirectNAot (real on Windows; elsewhere
// Media Foundation is absent and the calls fail).
namespace Vortice.MediaFoundation;

/// <summary>MF_SOURCE_READER_* stream selectors; other values are plain stream indices.</summary>
public enum SourceReaderIndex
{
    FirstVideoStream = unchecked((int)0xFFFFFFFC),
    AllStreams = unchecked((int)0xFFFFFFFE),
    MediaSource = unchecked((int)0xFFFFFFFF),
}
