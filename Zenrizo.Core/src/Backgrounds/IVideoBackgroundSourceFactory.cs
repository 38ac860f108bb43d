using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Backgrounds;

/// <summary>Opens the video of a background request for one output profile.</summary>
internal interface IVideoBackgroundSourceFactory
{
    MediaValidationResult Prepare(BackgroundRequest request, OutputProfile profile,
        CancellationToken cancellationToken, out IPreparedVideoBackgroundSource? source);
}
