namespace Zenrizo.Core.Pipeline;

/// <summary>Virtual-camera backend (persisted as <c>output.backend</c>).</summary>
internal enum CameraBackend
{
    MediaFoundation,
    DirectShow
}
