// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
namespace Vortice.MediaFoundation;

public class IMFSample : IMFAttributes
{
    public IMFSample(nint nativePointer) : base(nativePointer) { }

    private DirectN.IMFSample Sample => Native<DirectN.IMFSample>();

    public long SampleTime { set => Check(Sample.SetSampleTime(value)); }

    public long SampleDuration { set => Check(Sample.SetSampleDuration(value)); }

    public void AddBuffer(IMFMediaBuffer buffer) => Check(Sample.AddBuffer(buffer.Native<DirectN.IMFMediaBuffer>()));

    public IMFMediaBuffer ConvertToContiguousBuffer()
    {
        Check(Sample.ConvertToContiguousBuffer(out DirectN.IMFMediaBuffer buffer));
        return new IMFMediaBuffer(Take(buffer));
    }
}
