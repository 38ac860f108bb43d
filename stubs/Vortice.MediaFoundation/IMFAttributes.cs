// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
using SharpGen.Runtime;

namespace Vortice.MediaFoundation;

public class IMFAttributes : MediaObject
{
    public IMFAttributes(nint nativePointer) : base(nativePointer) { }

    private DirectN.IMFAttributes Attributes => Native<DirectN.IMFAttributes>();

    public Result Set(Guid key, bool value) => ToResult(Attributes.SetUINT32(in key, value ? 1u : 0u));

    public Result Set(Guid key, uint value) => ToResult(Attributes.SetUINT32(in key, value));

    public Result Set(Guid key, Guid value) => ToResult(Attributes.SetGUID(in key, in value));

    public Guid GetGUID(Guid key) { Check(Attributes.GetGUID(in key, out Guid value)); return value; }

    /// <summary>Throws SharpGenException (MF_E_ATTRIBUTENOTFOUND) when the key is absent.</summary>
    public uint GetUInt32(Guid key) { Check(Attributes.GetUINT32(in key, out uint value)); return value; }

    public int GetBlobSize(Guid key) { Check(Attributes.GetBlobSize(in key, out uint size)); return checked((int)size); }

    public unsafe byte[] GetBlob(Guid key)
    {
        byte[] blob = new byte[GetBlobSize(key)];
        fixed (byte* data = blob) Check(Attributes.GetBlob(in key, (nint)data, (uint)blob.Length, 0));
        return blob;
    }
}
