// Stand-in for the Vortice.MediaFoundation package (not served here): only the members Zenrizo calls,
// each handing its work to the Media Foundation bindings of DirectNAot (real on Windows; elsewhere
// Media Foundation is absent and the calls fail).
namespace Vortice.MediaFoundation;

public enum MFVideoInterlaceMode
{
    MFVideoInterlace_Progressive = 2,
}
