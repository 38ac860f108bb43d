// Stand-in for the Vortice.MediaFoundation package (not served here): only the members Zenrizo calls,
// each handing its work to the Media Foundation bindings of DirectNAot (real on Windows; elsewhere
// Media Foundation is absent and the calls fail).
namespace Vortice.MediaFoundation;

/// <summary>MFVideoTransferFunction; both spellings the callers use.</summary>
public enum VideoTransferFunction
{
    PQ = 15,
    BT2100_PQ = PQ,
    Hlg = 16,
    BT2100_HLG = Hlg,
}
