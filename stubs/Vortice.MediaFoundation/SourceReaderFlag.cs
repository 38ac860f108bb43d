// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: Media
// Foundation's constant values under the names Zenrizo uses; it hands nothing on.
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
