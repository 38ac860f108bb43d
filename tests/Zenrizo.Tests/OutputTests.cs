/*
 * Covers the camera outputs' availability checks and lifecycle. The DirectShow output reports a
 * missing dependency. The Media Foundation output is gated on the OS build. A started camera is
 * stopped and reconfigured when the catalog changes. Failures from removing the persistent
 * registration are judged by whether the camera is still present. FakeApi hands every caller the
 * same FakeHandle, so each test reads the order of calls the output made from that handle's Calls
 * list.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;
using Zenrizo.Core.Transport;
using Zenrizo.Windows.Output;

namespace Zenrizo.Tests;

public sealed class OutputTests
{
    [Fact]
    public void DirectShowWithoutItsDllIsMissingAndStartRaisesAnError()
    {
        // A directory named by a fresh GUID under the temp path does not exist, so the inspector
        // can find nothing there.
        var output = new DirectShowCameraOutput(new RegistrationInspector(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
        var statuses = new List<CameraOutputStatus>();
        output.Status += (_, status) => statuses.Add(status);

        Assert.Equal(OutputAvailability.Missing, output.Availability.Availability);
        Assert.Throws<InvalidOperationException>(() => output.Start(OutputProfile.Profile720p30));
        // Start both throws and raises exactly one Error status, whose error carries the
        // DependencyMissing code.
        Assert.Equal(ErrorCode.DependencyMissing, Assert.Single(statuses, s => s.Kind == CameraOutputStatusKind.Error).Error!.Code);
    }

    [Fact]
    public void MediaFoundationBeforeWindows11IsUnsupported()
    {
        // Build 19045 sits below the gate's threshold, while the later tests use 22000 to pass it.
        using var output = new MediaFoundationCameraOutput(gate: new OsVersionGate(19045), api: new FakeApi(new FakeHandle()));
        Assert.Equal(OutputAvailability.Unsupported, output.Availability.Availability);
    }

    [Fact]
    public void ChangedCatalogStopsTheStartedCameraAndIsPushedOnce()
    {
        var handle = new FakeHandle();
        using var output = new MediaFoundationCameraOutput(gate: new OsVersionGate(22000), api: new FakeApi(handle));
        // Start needs a registry entry, so the started camera is put in place directly.
        typeof(MediaFoundationCameraOutput).GetField("camera", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(output, handle);
        // These reflection writes depend on the private field names camera and cameraStarted;
        // renaming either field makes GetField return null and the test fail.
        typeof(MediaFoundationCameraOutput).GetField("cameraStarted", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(output, true);
        var changed = new OutputModeCatalog([OutputProfile.Profile1080p30], 0, OutputCatalogFlags.None);

        output.ConfigureCatalog(changed);
        // The second catalog is a new instance with the same contents. Only one Configure is
        // expected, so the output must compare catalogs by value. Pushed stays the first instance.
        output.ConfigureCatalog(new OutputModeCatalog([OutputProfile.Profile1080p30], 0, OutputCatalogFlags.None));

        // Stop must reach the handle before the new catalog is configured, and nothing is
        // restarted afterwards.
        Assert.Equal(["Stop", "Configure"], handle.Calls);
        Assert.Same(changed, handle.Pushed);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void InvalidRequestOnRemoveIsSuccessOnlyWhenTheCameraIsAbsent(bool present)
    {
        // Remove always throws this COMException with a fixed HRESULT. The theory varies only
        // whether the handle still reports the camera as present.
        var handle = new FakeHandle { RemoveFailure = new COMException("refused", unchecked((int)0xC00D36B2)), Present = present };
        using var output = new MediaFoundationCameraOutput(gate: new OsVersionGate(22000), api: new FakeApi(handle));

        Exception? failure = Record.Exception(output.RemovePersistentRegistration);

        // When the camera is still present the COMException propagates. When it is absent the same
        // failure is swallowed and no exception escapes.
        Assert.Equal(present ? typeof(COMException) : null, failure?.GetType());
        // The handle is disposed on both outcomes.
        Assert.Contains("Dispose", handle.Calls);
    }

    /// <summary>
    /// Always available, and every Create returns the one handle the test inspects.
    /// </summary>
    private sealed class FakeApi(FakeHandle handle) : IVirtualCameraApi
    {
        public bool IsAvailable => true;
        public IVirtualCameraHandle Create() => handle;
    }

    /// <summary>
    /// Records each call as a name, in order, and keeps the last catalog it was given.
    /// </summary>
    private sealed class FakeHandle : IVirtualCameraHandle
    {
        internal List<string> Calls { get; } = [];
        internal OutputModeCatalog? Pushed { get; private set; }
        internal Exception? RemoveFailure { get; init; }
        internal bool Present { get; init; }
        public bool IsPresent => Present;
        public void Start() => Calls.Add("Start");
        public void Stop() => Calls.Add("Stop");
        public void ConfigureCatalog(OutputModeCatalog catalog) { Calls.Add("Configure"); Pushed = catalog; }
        public void Remove() { Calls.Add("Remove"); if (RemoveFailure is not null) throw RemoveFailure; }
        public void Dispose() => Calls.Add("Dispose");
    }
}
