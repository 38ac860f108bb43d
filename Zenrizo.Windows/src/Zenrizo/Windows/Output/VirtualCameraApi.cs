/*
 * Creates and controls a Media Foundation virtual camera through MFCreateVirtualCamera. The
 * function is looked up at run time in mfsensorgroup.dll, so older systems simply report it as
 * unavailable. Create joins the process-wide multithreaded apartment, starts Media Foundation and
 * creates the camera, undoing those steps in reverse if creation fails. The returned handle owns
 * the camera, the Media Foundation startup and the apartment reference, and releases all three in
 * its Dispose. Each COM call runs inside a ComCall that initializes COM on the calling thread for
 * the call's duration.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Media.MediaFoundation;
using Windows.Win32.System.Com;
using Zenrizo.Core.Transport;
using Vortice.MediaFoundation;

namespace Zenrizo.Windows.Output;

internal interface IVirtualCameraHandle : IDisposable
{
    void Start();
    void Remove();
    bool IsPresent { get; }
    /// <summary>
    /// These default members accept only the fallback catalog or the 720p30 default catalog, and
    /// their Stop always throws. CameraHandle supplies its own public versions of both.
    /// </summary>
    public void ConfigureCatalog(OutputModeCatalog catalog)
    {
        if (!catalog.Equals(OutputModeCatalog.Fallback) && !catalog.Equals(SharedFrameHeader.DefaultCatalog(Zenrizo.Core.Frames.OutputProfile.Profile720p30)))
            throw new NotSupportedException("The virtual camera handle cannot configure a dynamic catalog.");
    }

    public void Stop() => throw new NotSupportedException("The virtual camera handle cannot reconfigure an active source.");
}

internal sealed partial class VirtualCameraApi : IVirtualCameraApi
{
    /// <summary>
    /// Resolved once per process. Lazy's default mode is thread-safe, so concurrent first calls
    /// share one result.
    /// </summary>
    private static readonly Lazy<CreateVirtualCamera?> CreateFunction = new(Resolve);
    public bool IsAvailable => CreateFunction.Value is not null;

    private static CreateVirtualCamera? Resolve()
    {
        // Returns null rather than throwing when the OS is below build 22000 or the DLL cannot be
        // loaded from System32.
        if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 22000) ||
            !NativeLibrary.TryLoad("mfsensorgroup.dll", Assembly.GetExecutingAssembly(), DllImportSearchPath.System32, out nint libraryHandle))
            return null;
        if (!NativeLibrary.TryGetExport(libraryHandle, "MFCreateVirtualCamera", out nint address))
        {
            // The library is freed only when the export is absent; on success it stays loaded
            // because the delegate points into it.
            NativeLibrary.Free(libraryHandle);
            return null;
        }
        return Marshal.GetDelegateForFunctionPointer<CreateVirtualCamera>(address);
    }

    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Unicode)]
    private delegate int CreateVirtualCamera(
        int type,
        int lifetime,
        int access,
        [MarshalAs(UnmanagedType.LPWStr)] string friendlyName,
        [MarshalAs(UnmanagedType.LPWStr)] string sourceId,
        nint categories,
        uint categoryCount,
        [MarshalAs(UnmanagedType.Interface)] out IMFVirtualCamera camera);

    public IVirtualCameraHandle Create()
    {
        CreateVirtualCamera createDelegate = CreateFunction.Value ??
            throw new PlatformNotSupportedException("Media Foundation virtual cameras require Windows 11.");
        using var com = new ComCall();
        // Holds a multithreaded apartment alive for the handle's lifetime, independent of this
        // call's own COM initialization.
        PInvoke.CoIncrementMTAUsage(out var multiThreadedApartment).ThrowOnFailure();
        // These two values tell the catch block which steps to undo.
        bool startupSucceeded = false;
        IMFVirtualCamera? createdCamera = null;
        try
        {
            MediaFactory.MFStartup(true).CheckError();
            startupSucceeded = true;
            // Lifetime 1 is system-wide: the activation record outlives this publisher process and
            // remains governed by Windows AppContainer consent.
            Marshal.ThrowExceptionForHR(createDelegate(0, 1, 0, MediaFoundationCameraOutput.FriendlyName, MediaFoundationCameraOutput.ClassId.ToString("B"), 0, 0, out createdCamera));
            return new CameraHandle(createdCamera, multiThreadedApartment);
        }
        catch
        {
            // The nesting makes sure the apartment reference is returned even if releasing the
            // camera or MFShutdown throws.
            try
            {
                if (createdCamera is not null) Marshal.FinalReleaseComObject(createdCamera);
                if (startupSucceeded) MediaFactory.MFShutdown().CheckError();
            }
            finally
            {
                multiThreadedApartment.Dispose();
            }
            throw;
        }
    }

    private sealed partial class CameraHandle : IVirtualCameraHandle
    {
        private readonly CoDecrementMTAUsageSafeHandle multiThreadedApartment;
        private IMFVirtualCamera? camera;

        public CameraHandle(IMFVirtualCamera camera, CoDecrementMTAUsageSafeHandle multiThreadedApartment)
        {
            this.multiThreadedApartment = multiThreadedApartment;
            this.camera = camera;
        }

        public unsafe void ConfigureCatalog(OutputModeCatalog catalog)
        {
            ArgumentNullException.ThrowIfNull(catalog);
            using var com = new ComCall();
            // The catalog is stored on the camera as a blob attribute under
            // OutputModeCatalog.AttributeId.
            byte[] value = catalog.ToBytes();
            Guid id = OutputModeCatalog.AttributeId;
            (camera ?? throw new ObjectDisposedException(nameof(CameraHandle))).SetBlob(&id, value, (uint)value.Length);
        }
        public void Stop() { using var com = new ComCall(); (camera ?? throw new ObjectDisposedException(nameof(CameraHandle))).Stop(); }
        public void Start() { using var com = new ComCall(); (camera ?? throw new ObjectDisposedException(nameof(CameraHandle))).Start(null); }
        public void Remove() { using var com = new ComCall(); (camera ?? throw new ObjectDisposedException(nameof(CameraHandle))).Remove(); }

        public void Dispose()
        {
            // The exchange makes teardown run once, even if Dispose is called from two threads.
            IMFVirtualCamera? owned = Interlocked.Exchange(ref camera, null);
            if (owned is null) return;
            using var com = new ComCall();
            // Shutdown, final release, MFShutdown and the apartment release each sit in the
            // previous step's finally, so a throwing step does not skip the later ones.
            try { owned.Shutdown(); } finally
            {
                try { Marshal.FinalReleaseComObject(owned); } finally
                {
                    try { MediaFactory.MFShutdown().CheckError(); } finally { multiThreadedApartment.Dispose(); }
                }
            }
        }
    }

    private readonly struct ComCall : IDisposable
    {
        private readonly bool initialized;
        public unsafe ComCall()
        {
            initialized = false;
            // A success code such as S_FALSE, for a thread already in the multithreaded apartment,
            // still sets initialized. Every successful CoInitializeEx must be matched by
            // CoUninitialize.
            HRESULT status = PInvoke.CoInitializeEx(null, COINIT.COINIT_MULTITHREADED);
            // RPC_E_CHANGED_MODE means the thread is already explicitly STA and must not be cleared.
            if (status.Value != unchecked((int)0x80010106)) { status.ThrowOnFailure(); initialized = true; }
        }
        public void Dispose() { if (initialized) PInvoke.CoUninitialize(); }
    }
}
