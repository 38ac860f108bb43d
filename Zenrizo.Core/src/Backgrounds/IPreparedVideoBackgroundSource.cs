using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Backgrounds;

/// <summary>
/// An opened video background. Frames are leased with AcquireFrame and handed back with
/// ReleaseFrame; Pump advances decoding.
/// </summary>
internal interface IPreparedVideoBackgroundSource : IDisposable
{
    BackgroundHealth Health { get; }
    BackgroundFrame AcquireFrame();
    void ReleaseFrame(BackgroundFrame frame);
    void Pump();
}
