// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
namespace Vortice.MediaFoundation;

public class IMFSinkWriter : MediaObject
{
    public IMFSinkWriter(nint nativePointer) : base(nativePointer) { }

    private DirectN.IMFSinkWriter Writer => Native<DirectN.IMFSinkWriter>();

    public int AddStream(IMFMediaType targetMediaType)
    {
        Check(Writer.AddStream(targetMediaType.Native<DirectN.IMFMediaType>(), out uint streamIndex));
        return (int)streamIndex;
    }

    public void SetInputMediaType(int streamIndex, IMFMediaType inputMediaType, IMFAttributes? encodingParameters) =>
        Check(Writer.SetInputMediaType((uint)streamIndex, inputMediaType.Native<DirectN.IMFMediaType>(), encodingParameters?.Native<DirectN.IMFAttributes>()!));

    public void BeginWriting() => Check(Writer.BeginWriting());

    public void WriteSample(int streamIndex, IMFSample sample) => Check(Writer.WriteSample((uint)streamIndex, sample.Native<DirectN.IMFSample>()));

#pragma warning disable CS0465 // IMFSinkWriter::Finalize, not a destructor.
    public void Finalize() => Check(Writer.Finalize());
#pragma warning restore CS0465
}
