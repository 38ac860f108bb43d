// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
using System.Runtime.InteropServices;

namespace Vortice.MediaFoundation;

[Guid("33ae5ea6-4316-436f-8ddd-d73d22f829ec")]
public class IMF2DBuffer2 : MediaObject
{
    public IMF2DBuffer2(nint nativePointer) : base(nativePointer) { }

    private DirectN.IMF2DBuffer2 Buffer => Native<DirectN.IMF2DBuffer2>();

    public void Lock2DSize(Buffer2DLockFlags lockFlags, out nint scanline0, out int pitch, out nint bufferStart, out int bufferLength)
    {
        Check(Buffer.Lock2DSize((DirectN.MF2DBuffer_LockFlags)lockFlags, out scanline0, out pitch, out bufferStart, out uint length));
        bufferLength = (int)length;
    }

    public void Unlock2D() => Check(Buffer.Unlock2D());
}
