/*
 * Contract for a disposable video reader that exposes format, profile and duration, reads frames
 * one after another, and seeks.
 */
using Zenrizo.Core.Frames;

namespace Zenrizo.Windows.Video;

internal interface IVideoReaderSession : IDisposable
{
    VideoFormatProperties Format { get; }
    OutputProfile NativeProfile { get; }
    long Duration { get; }
    bool ReadNext(BackgroundFrame destination, out long presentationTime, out bool endOfStream);
    void Seek();
}
