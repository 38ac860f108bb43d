// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
namespace Vortice.MediaFoundation;

public static class PresentationDescriptionAttributeKeys
{
    public static readonly Guid Duration = DirectN.Constants.MF_PD_DURATION;
}
