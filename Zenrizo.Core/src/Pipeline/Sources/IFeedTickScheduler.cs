namespace Zenrizo.Core.Pipeline.Sources;

/// <summary>
/// Calls <c>tick</c> repeatedly until the returned handle is disposed; disposal waits for a call
/// already in flight. <c>tick</c> returns the time until its next deadline.
/// </summary>
internal interface IFeedTickScheduler
{
    IAsyncDisposable Start(Func<TimeSpan> tick, TimeSpan framePeriod);
}
