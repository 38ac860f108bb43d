// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: Media
// Foundation's constant values under the names Zenrizo uses; it hands nothing on.
namespace Vortice.MediaFoundation;

/// <summary>MF_SOURCE_READER_* stream selectors; other values are plain stream indices.</summary>
public enum SourceReaderIndex
{
    FirstVideoStream = unchecked((int)0xFFFFFFFC),
    AllStreams = unchecked((int)0xFFFFFFFE),
    MediaSource = unchecked((int)0xFFFFFFFF),
}
