// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: Media
// Foundation's constant values under the names Zenrizo uses; it hands nothing on.
namespace Vortice.MediaFoundation;

/// <summary>MFVideoPrimaries; both spellings the callers use.</summary>
public enum VideoPrimaries
{
    Bt2020 = 9,
    BT2020 = Bt2020,
}
