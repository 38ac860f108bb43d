// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: Media
// Foundation's constant values under the names Zenrizo uses; it hands nothing on.
namespace Vortice.MediaFoundation;

/// <summary>MF_SOURCE_READER_CONTROL_FLAG.</summary>
public enum SourceReaderControlFlag
{
    None = 0,
}
