/*
 * Encodes raw BGRA frames into an H.264 file through a Media Foundation sink writer. The
 * constructor checks dimensions, initializes COM and Media Foundation on the calling thread and
 * opens the writer, falling back from hardware to software encoding. Write submits one frame per
 * call, Complete finalizes the file, and Dispose undoes the initialization in reverse order.
 */
using System.Runtime.InteropServices;
using Vortice.MediaFoundation;
using Windows.Win32;
using Windows.Win32.System.Com;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Recording;
namespace Zenrizo.Windows.Video;
internal sealed class MfVideoRecordingWriter : IVideoRecordingWriter
{
    private IMFSinkWriter? writer; private readonly OutputProfile profile; private int stream; private bool com, started;
    internal unsafe MfVideoRecordingWriter(string path, OutputProfile profile)
    {
        this.profile=profile;
        try
        {
            // Odd sizes and anything over 4096 x 2304 are rejected before COM or Media Foundation
            // start.
            if((profile.Width&1)!=0 || (profile.Height&1)!=0 || profile.Width>4096 || profile.Height>2304) throw new NotSupportedException("H.264 recording requires even dimensions up to 4096 x 2304.");
            PInvoke.CoInitializeEx(null,COINIT.COINIT_MULTITHREADED).ThrowOnFailure(); com=true;
            MediaFactory.MFStartup(true).CheckError(); started=true;
            // If hardware setup fails, the half-built writer is released and the partial file
            // deleted before retrying without hardware transforms; a software failure propagates,
            // and the outer catch releases everything.
            try { Open(path,true); } catch { writer?.Dispose(); writer=null; File.Delete(path); Open(path,false); }
        }
        catch { Dispose(); throw; }
    }
    private void Open(string path,bool hardware)
    {
        using var attributes=MediaFactory.MFCreateAttributes(1);
        attributes.Set(SinkWriterAttributeKeys.ReadwriteEnableHardwareTransforms,hardware).CheckError();
        writer=MediaFactory.MFCreateSinkWriterFromURL(path,null,attributes);
        using var output=MediaFactory.MFCreateMediaType(); SetFormat(output,VideoFormatGuids.H264); output.Set(MediaTypeAttributeKeys.AvgBitrate,TargetBitrate(profile)).CheckError(); output.Set(MediaTypeAttributeKeys.Mpeg2Profile,(uint)eAVEncH264VProfile.eAVEncH264VProfile_High).CheckError();
        // The input type is uncompressed RGB32 with the profile's stride, so the sink writer does
        // the encoding.
        stream=writer.AddStream(output); using var input=MediaFactory.MFCreateMediaType(); SetFormat(input,VideoFormatGuids.Rgb32); input.Set(MediaTypeAttributeKeys.DefaultStride,(uint)profile.Stride).CheckError();
        writer.SetInputMediaType(stream,input,null); writer.BeginWriting();
    }
    private void SetFormat(IMFMediaType type, Guid subtype)
    {
        type.Set(MediaTypeAttributeKeys.MajorType,MediaTypeGuids.Video).CheckError(); type.Set(MediaTypeAttributeKeys.Subtype,subtype).CheckError();
        type.Set(MediaTypeAttributeKeys.InterlaceMode,(uint)MFVideoInterlaceMode.MFVideoInterlace_Progressive).CheckError();
        MediaFactory.MFSetAttributeSize(type,MediaTypeAttributeKeys.FrameSize,(uint)profile.Width,(uint)profile.Height).CheckError();
        MediaFactory.MFSetAttributeRatio(type,MediaTypeAttributeKeys.FrameRate,(uint)profile.FpsNumerator,(uint)profile.FpsDenominator).CheckError();
        MediaFactory.MFSetAttributeRatio(type,MediaTypeAttributeKeys.PixelAspectRatio,1,1).CheckError();
    }
    /// <summary>
    /// About 0.15 bits per pixel per frame, clamped to 2 to 40 Mbit/s: 1920 x 1080 at 30/1 gives
    /// 2,073,600 x 30 x 0.15 = 9,331,200, while 640 x 360 at 30/1 gives 1,036,800 and is raised to
    /// 2,000,000.
    /// </summary>
    internal static uint TargetBitrate(OutputProfile profile) => (uint)Math.Clamp(profile.Width*(double)profile.Height*profile.FpsNumerator/profile.FpsDenominator*.15,2_000_000,40_000_000);
    public unsafe void Write(ReadOnlySpan<byte> bgra, long timestamp, long duration)
    {
        if(bgra.Length!=profile.ByteLength) throw new ArgumentException("Incorrect recording frame size.",nameof(bgra));
        using var buffer=MediaFactory.MFCreateMemoryBuffer(bgra.Length);
        // Unlock runs even if the copy throws.
        buffer.Lock(out nint data,out _,out _); try { bgra.CopyTo(new Span<byte>((void*)data,bgra.Length)); } finally { buffer.Unlock(); }
        // CurrentLength must be set or the buffer holds no valid data; timestamp and duration go
        // into the sample unchanged, in 100-nanosecond units.
        buffer.CurrentLength=bgra.Length; using var sample=MediaFactory.MFCreateSample(); sample.AddBuffer(buffer); sample.SampleTime=timestamp; sample.SampleDuration=duration; writer!.WriteSample(stream,sample);
    }
    public void Complete()=>writer!.Finalize();
    public void Dispose()
    {
        // Nested finally blocks run MFShutdown and CoUninitialize even if an earlier step throws;
        // the flags make repeat calls do nothing.
        try { writer?.Dispose(); writer=null; }
        finally
        {
            try { if(started) { started=false; MediaFactory.MFShutdown().CheckError(); } }
            finally { if(com) { com=false; PInvoke.CoUninitialize(); } }
        }
    }
}
