namespace Zenrizo.Core.Recording;

/// <summary>
/// Encodes BGRA frames of one output profile into a file. Complete finishes the file; disposing
/// without Complete abandons it.
/// </summary>
internal interface IVideoRecordingWriter : IDisposable
{
    void Write(ReadOnlySpan<byte> frame, long presentationTime100ns, long duration100ns);

    void Complete();
}
