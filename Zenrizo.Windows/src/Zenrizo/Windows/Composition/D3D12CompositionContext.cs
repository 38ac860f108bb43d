/*
 * Builds and tears down the Direct3D 12 objects that one compose thread uses. Create walks a DXGI
 * factory to the requested hardware adapter, makes a device and a direct command queue on it, and
 * disposes whatever it already made if any step throws. VerifyOwner and VerifyDevice guard later
 * use: they check disposal, the creating thread, device removal and, when enabled, debug-layer
 * errors. GpuBuffer allocates a committed buffer on that device, maps it for CPU access unless it
 * is on the default heap, and undoes the mapping and its references in its own Dispose.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct3D;
using Windows.Win32.Graphics.Direct3D12;
using Windows.Win32.Graphics.Dxgi;
using Windows.Win32.Graphics.Dxgi.Common;

namespace Zenrizo.Windows.Composition;

/// <summary>Explicit GPU factory, adapter, device and queue lifetime for one publisher stage.</summary>
internal sealed class D3D12CompositionContext : IDisposable
{
    private IDXGIFactory1? factory;
    private IDXGIAdapter1? adapter;
    private ID3D12Device? device;
    private ID3D12CommandQueue? queue;
    private bool disposed;
    private ID3D12InfoQueue? debugMessages;
    /// <summary>
    /// Field initializers run in the private constructor, which only Create calls, so this captures
    /// the thread that ran Create.
    /// </summary>
    private readonly int ownerThread = Environment.CurrentManagedThreadId;
    internal string AdapterDescription { get; private set; } = string.Empty;

    private D3D12CompositionContext() { }
    /// <summary>
    /// Null-forgiving: these are meaningful only between a successful Create and Dispose.
    /// </summary>
    internal ID3D12Device Device => device!;
    internal ID3D12CommandQueue Queue => queue!;
    internal long AdapterLuid { get; private set; }

    internal static unsafe D3D12CompositionContext Create(int adapterIndex)
    {
        // A negative index would wrap to a huge value in the uint cast below, so it is rejected
        // here; an index past the last adapter makes EnumAdapters1 fail instead.
        ArgumentOutOfRangeException.ThrowIfNegative(adapterIndex);
        var value = new D3D12CompositionContext();
        try
        {
            _ = PInvoke.CreateDXGIFactory1<IDXGIFactory1>(out value.factory).ThrowOnFailure();
            _ = value.factory.EnumAdapters1((uint)adapterIndex, out value.adapter).ThrowOnFailure();
            DXGI_ADAPTER_DESC1 description = value.adapter.GetDesc1();
            // Basic Render Driver or any other software path is hardware failure, not composition.
            if ((description.Flags & DXGI_ADAPTER_FLAG.DXGI_ADAPTER_FLAG_SOFTWARE) != 0)
                throw new NotSupportedException("Software adapters are not GPU composition.");
            value.AdapterDescription = description.Description.ToString();
            // Example: HighPart 1 and LowPart 0x2A give 0x000000010000002A. LowPart is unsigned,
            // so it fills the low 32 bits without sign extension.
            value.AdapterLuid = ((long)description.AdapterLuid.HighPart << 32) | description.AdapterLuid.LowPart;
            Guid deviceId = typeof(ID3D12Device).GUID;
            _ = PInvoke.D3D12CreateDevice(value.adapter, D3D_FEATURE_LEVEL.D3D_FEATURE_LEVEL_11_0, &deviceId, out object deviceObject).ThrowOnFailure();
            value.device = (ID3D12Device)deviceObject;
            // The device is viewed as its info queue only when the variable is exactly "1". The
            // cast throws if the device lacks that interface, and the catch then disposes the
            // context.
            if (Environment.GetEnvironmentVariable("ZENRIZO_GPU_DEBUG") == "1") value.debugMessages = (ID3D12InfoQueue)value.device;
            var queueDescription = new D3D12_COMMAND_QUEUE_DESC { Type = D3D12_COMMAND_LIST_TYPE.D3D12_COMMAND_LIST_TYPE_DIRECT };
            Guid queueId = typeof(ID3D12CommandQueue).GUID;
            value.device.CreateCommandQueue(&queueDescription, &queueId, out void* queuePointer);
            value.queue = FromPointer<ID3D12CommandQueue>(queuePointer);
            return value;
        }
        catch { value.Dispose(); throw; }
    }

    /// <summary>
    /// Wraps a raw interface pointer from a create call in a runtime callable wrapper, which adds
    /// its own reference. It then releases the create call's reference, so the wrapper holds the
    /// only one. The release runs even if wrapping or the cast to T fails.
    /// </summary>
    internal static unsafe T FromPointer<T>(void* pointer) where T : class
    {
        // Generated PInvoke signatures map REFIID as T; use IUnknown and QueryInterface exactly once.
        try { return (T)Marshal.GetObjectForIUnknown((nint)pointer); }
        finally { _ = Marshal.Release((nint)pointer); }
    }

    internal void VerifyOwner()
    {
        // The disposal check comes first, so a disposed context reports ObjectDisposedException
        // even on the right thread.
        ObjectDisposedException.ThrowIf(disposed, this);
        if (Environment.CurrentManagedThreadId != ownerThread)
            throw new InvalidOperationException("GPU composition must remain on its owning compose thread.");
    }
    internal unsafe void VerifyDevice()
    {
        VerifyOwner();
        // A removed or reset device throws its removal reason, so composition fails and falls back.
        device!.GetDeviceRemovedReason().ThrowOnFailure();
        // Debug messages are unavailable without the debug layer, while an explicitly attached
        // validation queue is an execution failure that cannot be repaired by software fallback.
        if (debugMessages is null) return;
        // Each stored message is read in two calls: the first, with a null buffer, only returns
        // the required byte size, and the second fills the buffer.
        ulong count = debugMessages.GetNumStoredMessagesAllowedByRetrievalFilter();
        for (ulong index = 0; index < count; index++)
        {
            nuint length = 0;
            debugMessages.GetMessage(index, null, ref length);
            // checked makes a size above int.MaxValue throw OverflowException rather than allocate
            // a truncated buffer.
            nint buffer = Marshal.AllocHGlobal(checked((int)length));
            try
            {
                var message = (D3D12_MESSAGE*)buffer;
                debugMessages.GetMessage(index, message, ref length);
                // Only corruption and error severities fail; warnings and informational messages
                // are passed over and then cleared below.
                if (message->Severity is D3D12_MESSAGE_SEVERITY.D3D12_MESSAGE_SEVERITY_CORRUPTION or
                    D3D12_MESSAGE_SEVERITY.D3D12_MESSAGE_SEVERITY_ERROR)
                    throw new InvalidOperationException(Marshal.PtrToStringAnsi((nint)message->pDescription));
            }
            finally { Marshal.FreeHGlobal(buffer); }
        }
        // This is reached only when no message failed, so a thrown error leaves the stored
        // messages in place for the next call.
        debugMessages.ClearStoredMessages();
    }

    internal static void Release<T>(ref T? value) where T : class
    {
        // Nulling the field makes a second call on the same field do nothing.
        if (value is not null) { _ = Marshal.ReleaseComObject(value); value = null; }
    }

    public void Dispose()
    {
        // A later call returns at once. The first call must pass the owner check, and if that
        // check fails, disposed stays false.
        if (disposed) return;
        VerifyOwner();
        disposed = true;
        // Objects are released in reverse creation order. debugMessages is the device wrapper cast
        // to another interface, so it is dropped rather than released a second time.
        Release(ref queue); debugMessages = null; Release(ref device); Release(ref adapter); Release(ref factory);
    }
}

/// <summary>A DXGI or D3D12 buffer with independent interface ownership and CPU mapping.</summary>
internal sealed class GpuBuffer : IDisposable
{
    /// <summary>
    /// This is a field so that D3D12CompositionContext.Release can take it by ref.
    /// </summary>
    internal ID3D12Resource? Resource;
    internal nint Pointer { get; private set; }
    internal ulong Address { get; }
    internal unsafe byte* Mapped { get; private set; }
    internal int Length { get; }
    internal D3D12_RESOURCE_STATES State;

    internal unsafe GpuBuffer(D3D12CompositionContext owner, int length, D3D12_HEAP_TYPE heap,
        D3D12_RESOURCE_STATES state, bool unordered = false)
    {
        // Rounds the length up to a multiple of 4: 10 becomes 12, and 12 stays 12. checked throws
        // OverflowException near int.MaxValue.
        Length = checked(length + 3) & ~3;
        State = state;
        var heapProperties = new D3D12_HEAP_PROPERTIES { Type = heap, CreationNodeMask = 1, VisibleNodeMask = 1 };
        var description = new D3D12_RESOURCE_DESC
        {
            Dimension = D3D12_RESOURCE_DIMENSION.D3D12_RESOURCE_DIMENSION_BUFFER,
            Width = (ulong)Length,
            Height = 1,
            DepthOrArraySize = 1,
            MipLevels = 1,
            SampleDesc = new DXGI_SAMPLE_DESC { Count = 1 },
            Layout = D3D12_TEXTURE_LAYOUT.D3D12_TEXTURE_LAYOUT_ROW_MAJOR,
            Flags = unordered ? D3D12_RESOURCE_FLAGS.D3D12_RESOURCE_FLAG_ALLOW_UNORDERED_ACCESS : D3D12_RESOURCE_FLAGS.D3D12_RESOURCE_FLAG_NONE
        };
        Guid id = typeof(ID3D12Resource).GUID;
        owner.Device.CreateCommittedResource(&heapProperties, D3D12_HEAP_FLAGS.D3D12_HEAP_FLAG_NONE, &description, state, null, &id, out void* resourcePointer);
        Resource = D3D12CompositionContext.FromPointer<ID3D12Resource>(resourcePointer);
        try
        {
            // Pointer holds a separate COM reference to the same resource, released in Dispose
            // apart from the wrapper.
            Pointer = Marshal.GetComInterfaceForObject(Resource, typeof(ID3D12Resource));
            Address = Resource.GetGPUVirtualAddress();
            // Default-heap buffers stay unmapped, so Mapped remains null and Write throws for
            // them.
            if (heap != D3D12_HEAP_TYPE.D3D12_HEAP_TYPE_DEFAULT)
            {
                // The range declares what the CPU will read: the whole buffer for readback heaps,
                // and nothing (End 0) for upload heaps.
                var range = new D3D12_RANGE { Begin = 0, End = heap == D3D12_HEAP_TYPE.D3D12_HEAP_TYPE_READBACK ? (nuint)Length : 0 };
                void* mapped;
                Resource.Map(0, &range, &mapped);
                Mapped = (byte*)mapped;
            }
        }
        catch { Dispose(); throw; }
    }
    internal unsafe void Write(ReadOnlySpan<byte> source, int offset = 0)
    {
        // The uint casts turn a negative offset into a huge value, so one compare rejects it.
        // Example: with Length 12 and offset 8, a 5-byte source fails because only 4 bytes remain.
        if ((uint)offset > (uint)Length || source.Length > Length - offset)
            throw new ArgumentOutOfRangeException(nameof(offset), "Write exceeds the GPU buffer capacity.");
        if (Mapped == null) throw new InvalidOperationException("GPU buffer is not mapped.");
        source.CopyTo(new Span<byte>(Mapped + offset, source.Length));
    }
    public unsafe void Dispose()
    {
        // Unmaps while Resource is still alive, then drops the pointer reference, then the
        // wrapper. Each step clears its value, so a second Dispose does nothing.
        if (Mapped is not null) { Resource!.Unmap(0, null); Mapped = null; }
        if (Pointer != 0) { _ = Marshal.Release(Pointer); Pointer = 0; }
        D3D12CompositionContext.Release(ref Resource);
    }
}
