using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;

namespace Zenrizo.Core.Pipeline;

/// <summary>
/// A configured browser/test camera source or the product WebView2 web-area source.
/// <para>After <see cref="StartAsync"/> succeeds the source keeps the shared browser feed alive until
/// <see cref="IDisposable.Dispose"/>; asynchronous failures surface through <see cref="Failed"/>.</para>
/// </summary>
internal interface IVideoSource : IDisposable
{
    /// <summary>Receives one owned, immutable RGB frame for each delivered feed frame.</summary>
    public Action<CapturedFrame>? FrameArrived { get; set; }

    /// <summary>Receives the typed error that froze pipeline processing while the feed remains alive.</summary>
    public Action<ZenrizoError>? Failed { get; set; }

    /// <summary>A description of the active capture mode.</summary>
    string CaptureModeDescription { get; }

    /// <summary>
    /// Starts the source and establishes the actual capture resolution and frame rate.
    /// </summary>
    Task StartAsync(CaptureRequest request, CancellationToken cancellationToken);

    /// <summary>Completes when the source has fully retired.</summary>
    public Task RetirementCompletion => Task.CompletedTask;
}
