// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
using System.Runtime.CompilerServices;
using SharpGen.Runtime.Win32;

namespace Vortice.MediaFoundation;

public class IMFSourceReader : MediaObject
{
    public IMFSourceReader(nint nativePointer) : base(nativePointer) { }

    private DirectN.IMFSourceReader Reader => Native<DirectN.IMFSourceReader>();

    public void SetStreamSelection(SourceReaderIndex streamIndex, bool selected) =>
        Check(Reader.SetStreamSelection(unchecked((uint)streamIndex), selected));

    /// <summary>Throws SharpGenException (MF_E_INVALIDSTREAMNUMBER) past the last stream.</summary>
    public IMFMediaType GetNativeMediaType(SourceReaderIndex streamIndex, int mediaTypeIndex)
    {
        Check(Reader.GetNativeMediaType(unchecked((uint)streamIndex), (uint)mediaTypeIndex, out DirectN.IMFMediaType type));
        return new IMFMediaType(Take(type));
    }

    public IMFMediaType GetCurrentMediaType(SourceReaderIndex streamIndex)
    {
        Check(Reader.GetCurrentMediaType(unchecked((uint)streamIndex), out DirectN.IMFMediaType type));
        return new IMFMediaType(Take(type));
    }

    public void SetCurrentMediaType(SourceReaderIndex streamIndex, IMFMediaType mediaType) =>
        Check(Reader.SetCurrentMediaType(unchecked((uint)streamIndex), 0, mediaType.Native<DirectN.IMFMediaType>()));

    /// <summary>The PROPVARIANT is handed over as is: both types share the native layout.</summary>
    public Variant GetPresentationAttribute(SourceReaderIndex streamIndex, Guid attribute)
    {
        Check(Reader.GetPresentationAttribute(unchecked((uint)streamIndex), in attribute, out DirectN.PROPVARIANT value));
        return Unsafe.As<DirectN.PROPVARIANT, Variant>(ref value);
    }

    public unsafe IMFSample? ReadSample(SourceReaderIndex streamIndex, SourceReaderControlFlag controlFlags, out int actualStreamIndex, out SourceReaderFlag streamFlags, out long timestamp)
    {
        uint actual, flags; long time; nint sample;
        Check(Reader.ReadSample(unchecked((uint)streamIndex), (uint)controlFlags, (nint)(&actual), (nint)(&flags), (nint)(&time), (nint)(&sample)));
        actualStreamIndex = (int)actual; streamFlags = (SourceReaderFlag)flags; timestamp = time;
        return sample == 0 ? null : new IMFSample(sample);
    }

    /// <summary>Seeks to a position in 100-ns units (time format GUID_NULL, VT_I8).</summary>
    public void SetCurrentPosition(long position)
    {
        Guid timeFormat = Guid.Empty;
        DirectN.PROPVARIANT value = default;
        value.Anonymous.Anonymous.vt = DirectN.VARENUM.VT_I8;
        value.Anonymous.Anonymous.Anonymous.hVal = position;
        Check(Reader.SetCurrentPosition(in timeFormat, in value));
    }

    public void Flush(SourceReaderIndex streamIndex) => Check(Reader.Flush(unchecked((uint)streamIndex)));
}
