// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: Media
// Foundation's constant values under the names Zenrizo uses; it hands nothing on.
namespace Vortice.MediaFoundation;

public enum MFVideoInterlaceMode
{
    MFVideoInterlace_Progressive = 2,
}
