// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
namespace Vortice.MediaFoundation;

public class IMFMediaBuffer : MediaObject
{
    public IMFMediaBuffer(nint nativePointer) : base(nativePointer) { }

    private DirectN.IMFMediaBuffer Buffer => Native<DirectN.IMFMediaBuffer>();

    public int CurrentLength { set => Check(Buffer.SetCurrentLength(checked((uint)value))); }

    public unsafe void Lock(out nint buffer, out int maxLength, out int currentLength)
    {
        uint max, current;
        Check(Buffer.Lock(out buffer, (nint)(&max), (nint)(&current)));
        maxLength = (int)max; currentLength = (int)current;
    }

    public void Unlock() => Check(Buffer.Unlock());
}
