// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
using DirectN;
using SharpGen.Runtime;

namespace Vortice.MediaFoundation;

public static class MediaFactory
{
    public static Result MFStartup(bool useLightVersion = false) =>
        MediaObject.ToResult(Functions.MFStartup(Constants.MF_VERSION, useLightVersion ? Constants.MFSTARTUP_LITE : Constants.MFSTARTUP_FULL));

    public static Result MFShutdown() => MediaObject.ToResult(Functions.MFShutdown());

    public static IMFAttributes MFCreateAttributes(int initialSize)
    {
        MediaObject.Check(Functions.MFCreateAttributes(out DirectN.IMFAttributes attributes, (uint)initialSize));
        return new IMFAttributes(MediaObject.Take(attributes));
    }

    public static IMFMediaType MFCreateMediaType()
    {
        MediaObject.Check(Functions.MFCreateMediaType(out DirectN.IMFMediaType type));
        return new IMFMediaType(MediaObject.Take(type));
    }

    public static unsafe IMFSourceReader MFCreateSourceReaderFromURL(string url, IMFAttributes? attributes)
    {
        DirectN.IMFSourceReader reader;
        fixed (char* text = url) MediaObject.Check(Functions.MFCreateSourceReaderFromURL(new PWSTR(text), attributes?.Native<DirectN.IMFAttributes>()!, out reader));
        return new IMFSourceReader(MediaObject.Take(reader));
    }

    public static unsafe IMFSinkWriter MFCreateSinkWriterFromURL(string url, IMFByteStream? byteStream, IMFAttributes? attributes)
    {
        DirectN.IMFSinkWriter writer;
        fixed (char* text = url) MediaObject.Check(Functions.MFCreateSinkWriterFromURL(new PWSTR(text), byteStream?.Native<DirectN.IMFByteStream>()!, attributes?.Native<DirectN.IMFAttributes>()!, out writer));
        return new IMFSinkWriter(MediaObject.Take(writer));
    }

    public static IMFMediaBuffer MFCreateMemoryBuffer(int maxLength)
    {
        MediaObject.Check(Functions.MFCreateMemoryBuffer(checked((uint)maxLength), out DirectN.IMFMediaBuffer buffer));
        return new IMFMediaBuffer(MediaObject.Take(buffer));
    }

    public static IMFSample MFCreateSample()
    {
        MediaObject.Check(Functions.MFCreateSample(out DirectN.IMFSample sample));
        return new IMFSample(MediaObject.Take(sample));
    }

    // The four helpers below are inline in mfapi.h: a UINT64 attribute holding two UINT32 halves
    // (width or numerator high, height or denominator low).
    public static Result MFGetAttributeSize(IMFAttributes attributes, Guid key, out uint width, out uint height) =>
        GetPair(attributes, key, out width, out height);

    public static Result MFSetAttributeSize(IMFAttributes attributes, Guid key, uint width, uint height) =>
        SetPair(attributes, key, width, height);

    public static Result MFGetAttributeRatio(IMFAttributes attributes, Guid key, out uint numerator, out uint denominator) =>
        GetPair(attributes, key, out numerator, out denominator);

    public static Result MFSetAttributeRatio(IMFAttributes attributes, Guid key, uint numerator, uint denominator) =>
        SetPair(attributes, key, numerator, denominator);

    private static Result GetPair(IMFAttributes attributes, Guid key, out uint high, out uint low)
    {
        Result result = MediaObject.ToResult(attributes.Native<DirectN.IMFAttributes>().GetUINT64(in key, out ulong packed));
        high = result.Success ? (uint)(packed >> 32) : 0; low = result.Success ? (uint)packed : 0;
        return result;
    }

    private static Result SetPair(IMFAttributes attributes, Guid key, uint high, uint low) =>
        MediaObject.ToResult(attributes.Native<DirectN.IMFAttributes>().SetUINT64(in key, ((ulong)high << 32) | low));
}
