/*
 * Checks two webcam behaviours. WebcamSource.MapException must map exceptions to error codes by
 * type and HRESULT without copying their messages. WebcamEnumerator must time out a hanging mode
 * probe and refuse a second probe while the first is pending. The probe test uses a clock that
 * fires its timer only on request, so the test controls exactly when the timeout happens.
 */
using System.Runtime.InteropServices;
using Xunit;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Windows.Capture;

namespace Zenrizo.Tests;

public sealed class WebcamTests
{
    [Fact]
    public void MapExceptionReadsTypeAndHresultButKeepsTheMessageOut()
    {
        // The exception's message holds a path, and the mapping must rely on the exception type,
        // not on that text.
        Assert.Equal(ErrorCode.Authorization, WebcamSource.MapException(new UnauthorizedAccessException("C:\\secret")).Code);

        // The code is chosen from the fixed HRESULT carried by the COMException.
        ZenrizoError inUse = WebcamSource.MapException(new COMException("Camera secret", unchecked((int)0xC00D3704)));
        Assert.Equal(ErrorCode.DeviceInUse, inUse.Code);
        // The message word must not leak into the technical detail.
        Assert.DoesNotContain("secret", inUse.TechnicalDetail);
    }

    [Fact]
    public async Task ProbeTimesOutAndRefusesASecondProbeMeanwhile()
    {
        var clock = new ManualClock();
        var enumerator = new WebcamEnumerator(_ => new HangingProbe(), clock);

        Task<CameraModeProbeResult> first = enumerator.ProbeModesAsync("camera");
        // Armed becomes true once the enumerator creates its timeout timer, so the first probe is
        // known to be pending.
        Assert.True(SpinWait.SpinUntil(() => clock.Armed, TimeSpan.FromSeconds(5)));
        // A second probe while the first is pending fails at once with ResourceExhausted.
        var busy = await Assert.ThrowsAsync<CameraCaptureException>(() => enumerator.ProbeModesAsync("camera"));
        // Firing the stored timer callback makes the first probe fail with Timeout.
        clock.Fire();
        var timeout = await Assert.ThrowsAsync<CameraCaptureException>(() => first);

        Assert.Equal(ErrorCode.ResourceExhausted, busy.Error.Code);
        Assert.Equal(ErrorCode.Timeout, timeout.Error.Code);
    }

    private sealed class HangingProbe : ICameraModeProbeOperation
    {
        public async Task<IReadOnlyList<NativeCaptureMode>> InitializeAndReadAsync(CancellationToken cancellationToken)
        {
            // The delay never ends on its own and finishes only when the token is cancelled.
            await Task.Delay(Timeout.Infinite, cancellationToken);
            return [];
        }

        public void Dispose() { }
    }

    /// <summary>A clock whose timers fire only when the test says so.</summary>
    private sealed class ManualClock : TimeProvider
    {
        /// <summary>
        /// Volatile, because the enumerator sets the callback on another thread while the test
        /// polls Armed.
        /// </summary>
        private volatile Action? fire;
        internal bool Armed => fire is not null;
        internal void Fire() => fire!();

        /// <summary>
        /// Only the most recently created timer's callback is kept. Due times and periods are
        /// ignored, and the returned timer does nothing.
        /// </summary>
        public override ITimer CreateTimer(TimerCallback callback, object? state, TimeSpan dueTime, TimeSpan period)
        {
            fire = () => callback(state);
            return new NoTimer();
        }

        private sealed class NoTimer : ITimer
        {
            public bool Change(TimeSpan dueTime, TimeSpan period) => true;
            public void Dispose() { }
            public ValueTask DisposeAsync() => ValueTask.CompletedTask;
        }
    }
}
