// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: Media
// Foundation's constant values under the names Zenrizo uses; it hands nothing on.
namespace Vortice.MediaFoundation;

/// <summary>MFVideoTransferFunction; both spellings the callers use.</summary>
public enum VideoTransferFunction
{
    PQ = 15,
    BT2100_PQ = PQ,
    Hlg = 16,
    BT2100_HLG = Hlg,
}
