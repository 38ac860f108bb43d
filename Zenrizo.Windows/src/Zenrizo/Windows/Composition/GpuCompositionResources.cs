/*
 * Composites one output frame on the GPU with Direct3D 12 compute shaders. The captured frame, the
 * person mask, and either a background image or a reduced blur input are written into one upload
 * buffer at fixed offsets. They are then copied into default-heap buffers and run through the blur
 * and blend (or upscale) pipelines. The output is copied into a readback buffer and from there
 * into the caller's pixels. The allocator, command list, fence and buffers are reused every frame,
 * and each call blocks until its fence value completes, so a call must finish before the next one
 * reuses them. Releasing these objects is handed to a submission-lifetime object that was given
 * ReleaseResources as its callback.
 */
using System.Diagnostics;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct3D;
using Windows.Win32.Graphics.Direct3D12;
using static Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_LIST_TYPE;
using static Windows.Win32.Graphics.Direct3D12.D3D12_FENCE_FLAGS;
using static Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_TYPE;
using static Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_BARRIER_TYPE;
using static Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_STATES;
using static Windows.Win32.Graphics.Direct3D12.D3D12_ROOT_PARAMETER_TYPE;
using static Windows.Win32.Graphics.Direct3D12.D3D_ROOT_SIGNATURE_VERSION;

namespace Zenrizo.Windows.Composition;

internal sealed class GpuCompositionResources : IDisposable
{
    /// <summary>
    /// Short names for the four states the tracked buffers move between; ReadState is the
    /// non-pixel-shader state because only compute shaders read these buffers.
    /// </summary>
    const D3D12_RESOURCE_STATES ReadState = D3D12_RESOURCE_STATE_NON_PIXEL_SHADER_RESOURCE;
    const D3D12_RESOURCE_STATES CopyDestination = D3D12_RESOURCE_STATE_COPY_DEST;
    const D3D12_RESOURCE_STATES Unordered = D3D12_RESOURCE_STATE_UNORDERED_ACCESS;
    const D3D12_RESOURCE_STATES CopySource = D3D12_RESOURCE_STATE_COPY_SOURCE;

    readonly OutputProfile profile;
    readonly D3D12CompositionContext owner;
    BlurInputPreparation? preparation;
    GpuBuffer? upload, foreground, mask, background, reducedInput;
    GpuBuffer? temporary, reduced, output, readback, weights;
    ID3D12CommandAllocator? allocator;
    ID3D12GraphicsCommandList? commands;
    ID3D12Fence? fence;
    ID3D12RootSignature? root;
    ID3D12PipelineState? horizontal, vertical, blend, upscale;
    GpuSubmissionLifetime? submission;
    private readonly GpuSubmissionGuard submissionGuard;
    readonly ID3D12CommandList[] commandLists = new ID3D12CommandList[1];
    readonly D3D12_RESOURCE_BARRIER[] barriers = new D3D12_RESOURCE_BARRIER[1];
    /// <summary>
    /// Upload layout: foreground at 0, mask at maskOffset, background at backgroundOffset, reduced
    /// input at reducedOffset.
    /// </summary>
    readonly int frameBytes, maskOffset, backgroundOffset, reducedOffset;
    readonly int outputStride, outputBytes, reducedCapacity;
    /// <summary>
    /// Kernel radius per blur strength 0..100, filled by InitializeWeights and passed to shaders as
    /// constant 4.
    /// </summary>
    readonly int[] radii = new int[101];
    /// <summary>
    /// cachedBackgroundId is the content id last copied into the background buffer, so an unchanged
    /// background can skip upload.
    /// </summary>
    ulong fenceValue; long cachedBackgroundId; bool disposed;

    internal bool RetainsOwner => submission?.RetainsOwner == true;
    internal long BackgroundUploads { get; private set; }
    internal bool TimingsEnabled { get; set; }
    /// <summary>
    /// Only assigned when TimingsEnabled is true at the end of Compose.
    /// </summary>
    internal GpuCompositionTimings LastTimings { get; private set; }

    internal GpuCompositionResources(
        OutputProfile profile, D3D12CompositionContext owner, byte[][]? shaderBytecodes = null,
        IGpuCompletionSource? completionSource = null, GpuSubmissionGuard? submissionGuard = null)
    {
        this.profile = profile;
        this.owner = owner;
        this.submissionGuard = submissionGuard ?? GpuSubmissionGuard.Process;
        // Checked arithmetic makes oversized profiles throw OverflowException before any GPU
        // object exists.
        frameBytes = checked(profile.Width * profile.Height * 4);
        maskOffset = frameBytes;
        // The mask uses one byte per pixel and is rounded up to a multiple of 4 so the background
        // starts aligned; 641x481 gives 308,321 bytes, rounded to 308,324.
        backgroundOffset = checked(maskOffset + ((profile.Width * profile.Height + 3) & ~3));
        reducedOffset = checked(backgroundOffset + frameBytes);
        // Quarter-size dimensions rounded up: 641x481 gives 161*121 = 19,481 reduced pixels.
        reducedCapacity = checked((profile.Width + 3) / 4 * ((profile.Height + 3) / 4));
        // Row pitch rounded up to 256 bytes; a width of 1000 gives 4000+255 masked to 4096.
        outputStride = checked(profile.Width * 4 + 255) & ~255;
        outputBytes = checked(outputStride * profile.Height);
        try
        {
            owner.VerifyDevice();
            // Dispatch uses 16x8 thread groups, and D3D12 allows at most 65535 groups per
            // dimension, so 65535*16 and 65535*8 are the largest sizes.
            if (profile.Width > 1048560L || profile.Height > 524280L)
                throw new NotSupportedException("Output exceeds the GPU compute dispatch limits.");
            preparation = new BlurInputPreparation(profile);
            // Sized to hold all four upload regions end to end.
            upload = new(owner, checked(reducedOffset + reducedCapacity * 4),
                D3D12_HEAP_TYPE_UPLOAD, D3D12_RESOURCE_STATE_GENERIC_READ);
            foreground = Default(frameBytes);
            mask = Default(profile.Width * profile.Height);
            background = Default(frameBytes);
            reducedInput = Default(reducedCapacity * 4);
            // Three times the reduced input's size, one region per reduced pixel.
            temporary = Default(reducedCapacity * 12, unordered: true);
            reduced = Default(reducedCapacity * 4, unordered: true);
            output = Default(outputBytes, unordered: true);
            // The output sits at offset 0 and the reduced image sits after outputBytes; only the
            // test path fills the second part.
            readback = new(owner, checked(outputBytes + reducedCapacity * 4),
                D3D12_HEAP_TYPE_READBACK, D3D12_RESOURCE_STATE_COPY_DEST);
            // One row of 64 floats for each of the 101 strengths.
            weights = new(owner, 101 * 64 * 4, D3D12_HEAP_TYPE_UPLOAD,
                D3D12_RESOURCE_STATE_GENERIC_READ);
            InitializeWeights();

            InitializeCommands();
            // A supplied completion source is bound to the fence here; the native one receives it
            // through its constructor.
            if (completionSource != null) completionSource.Initialize(fence!);
            submission = new GpuSubmissionLifetime(
                completionSource ?? new NativeCompletionSource(fence!), this.submissionGuard,
                ReleaseResources);
            root = CreateRoot();
            // Bytecode order is horizontal, vertical, blend, upscale; root must already exist
            // because CreatePipeline reads it.
            shaderBytecodes ??= GpuCompositionShaders.Compile();
            horizontal = CreatePipeline(shaderBytecodes[0]);
            vertical = CreatePipeline(shaderBytecodes[1]);
            blend = CreatePipeline(shaderBytecodes[2]);
            upscale = CreatePipeline(shaderBytecodes[3]);
        }
        catch
        {
            // Dispose releases whatever was created so far; every release path tolerates null
            // fields.
            Dispose();
            throw;
        }
    }

    GpuBuffer Default(int size, bool unordered = false)
        => new(owner, size, D3D12_HEAP_TYPE_DEFAULT, D3D12_RESOURCE_STATE_COMMON, unordered);

    /// <summary>
    /// Each row holds 2*radius+1 Gaussian weights, with the centre at index radius and weights
    /// summing to 1. Example: sigma 1 gives radius 3, using slots 0..6 of the row. Because a row
    /// has 64 slots, this layout fits radii up to 31.
    /// </summary>
    unsafe void InitializeWeights()
    {
        var data = new Span<float>(weights!.Mapped, 101 * 64);
        // Zeroes the unused slots past each kernel.
        data.Clear();
        for (int strength = 0; strength <= 100; strength++)
        {
            double sigma = BlurRenderer.Sigma(strength);
            int radius = (int)Math.Ceiling(3d * sigma);
            radii[strength] = radius;
            double total = 0d;
            for (int offset = -radius; offset <= radius; offset++)
                total += Math.Exp(-(double)offset * offset / (2d * sigma * sigma));
            for (int offset = -radius; offset <= radius; offset++)
                data[strength * 64 + offset + radius] =
                    (float)(Math.Exp(-(double)offset * offset / (2d * sigma * sigma)) / total);
        }
    }

    unsafe void InitializeCommands()
    {
        Guid guidAllocator = typeof(ID3D12CommandAllocator).GUID;
        void* pointer;
        owner.Device!.CreateCommandAllocator(D3D12_COMMAND_LIST_TYPE_DIRECT, &guidAllocator, out pointer);
        allocator = D3D12CompositionContext.FromPointer<ID3D12CommandAllocator>(pointer);
        Guid guidList = typeof(ID3D12GraphicsCommandList).GUID;
        owner.Device.CreateCommandList(0, D3D12_COMMAND_LIST_TYPE_DIRECT, allocator, null,
            &guidList, out pointer);
        commands = D3D12CompositionContext.FromPointer<ID3D12GraphicsCommandList>(pointer);
        // A new command list starts in the recording state; closing it lets Begin call Reset the
        // same way every frame.
        commands.Close();
        // Cached one-element array so ExecuteCommandLists does not allocate per frame.
        commandLists[0] = commands;
        Guid guidFence = typeof(ID3D12Fence).GUID;
        owner.Device.CreateFence(0, D3D12_FENCE_FLAG_NONE, &guidFence, out pointer);
        fence = D3D12CompositionContext.FromPointer<ID3D12Fence>(pointer);
    }

    unsafe ID3D12RootSignature CreateRoot()
    {
        // Root layout: nine 32-bit constants at b0, root SRVs t0..t4 (foreground, mask,
        // background, reduced input, weights), and root UAVs u0..u2 (temporary, reduced, output),
        // matching the bindings in Begin. Root buffer descriptors need no descriptor heap.
        var parameters = stackalloc D3D12_ROOT_PARAMETER[9];
        parameters[0] = new D3D12_ROOT_PARAMETER { ParameterType = D3D12_ROOT_PARAMETER_TYPE_32BIT_CONSTANTS };
        parameters[0].Anonymous.Constants = new D3D12_ROOT_CONSTANTS { ShaderRegister = 0, Num32BitValues = 9 };
        for (uint i = 1; i <= 5; i++)
        {
            parameters[i] = new D3D12_ROOT_PARAMETER { ParameterType = D3D12_ROOT_PARAMETER_TYPE_SRV };
            parameters[i].Anonymous.Descriptor = new D3D12_ROOT_DESCRIPTOR { ShaderRegister = i - 1 };
        }
        for (uint i = 6; i <= 8; i++)
        {
            parameters[i] = new D3D12_ROOT_PARAMETER { ParameterType = D3D12_ROOT_PARAMETER_TYPE_UAV };
            parameters[i].Anonymous.Descriptor = new D3D12_ROOT_DESCRIPTOR { ShaderRegister = i - 6 };
        }
        var desc = new D3D12_ROOT_SIGNATURE_DESC { NumParameters = 9, pParameters = parameters };
        ID3DBlob? serialized = null, errors = null;
        try
        {
            PInvoke.D3D12SerializeRootSignature(&desc, D3D_ROOT_SIGNATURE_VERSION_1,
                out serialized, out errors).ThrowOnFailure();
            Guid guid = typeof(ID3D12RootSignature).GUID;
            void* pointer;
            owner.Device!.CreateRootSignature(0, serialized.GetBufferPointer(),
                serialized.GetBufferSize(), &guid, out pointer);
            return D3D12CompositionContext.FromPointer<ID3D12RootSignature>(pointer);
        }
        finally
        {
            // The serialized blob is only needed to create the signature; the error blob is
            // released unread.
            D3D12CompositionContext.Release(ref serialized);
            D3D12CompositionContext.Release(ref errors);
        }
    }

    unsafe ID3D12PipelineState CreatePipeline(byte[] bytecode)
    {
        fixed (byte* pointer = bytecode)
        {
            var desc = new D3D12_COMPUTE_PIPELINE_STATE_DESC
            {
                pRootSignature = root,
                CS = new D3D12_SHADER_BYTECODE { pShaderBytecode = pointer, BytecodeLength = (nuint)bytecode.Length }
            };
            Guid guid = typeof(ID3D12PipelineState).GUID;
            void* created;
            owner.Device!.CreateComputePipelineState(in desc, &guid, out created);
            return D3D12CompositionContext.FromPointer<ID3D12PipelineState>(created);
        }
    }

    internal void Compose(CapturedFrame captured, PersonMask personMask,
        BackgroundFrame selected, CompositionSettings settings, CompositedFrame destination)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        owner.VerifyDevice();
        long t0 = Stamp();
        int rw = 0, rh = 0;
        PixelBufferView? reducedInput = null;
        // Only blur mode prepares a reduced input on the CPU; otherwise rw and rh stay 0 and the
        // reduced stage is skipped.
        if (selected.IsBlur)
        {
            reducedInput = preparation!.Prepare(captured, personMask, settings.Tier);
            rw = reducedInput.Pixmap.Width;
            rh = reducedInput.Pixmap.Height;
        }
        long t1 = Stamp();

        upload!.Write(captured.Pixels.Span);
        upload.Write(personMask.Final.Span, maskOffset);
        // An id of 0 always uploads; a nonzero id uploads only when it differs from the cached
        // one, so id 7 after id 7 skips the copy. Blur mode never uploads and leaves the cache
        // alone.
        bool uploadBackground = !selected.IsBlur &&
            (selected.ImmutableContentId == 0 || selected.ImmutableContentId != cachedBackgroundId);
        if (uploadBackground) upload.Write(selected.Pixels.Span, backgroundOffset);
        if (reducedInput != null) upload.Write(reducedInput.Pixels.Span, reducedOffset);
        long t2 = Stamp();

        Begin(rw, rh, settings.BlurStrength, settings.OutputMirror, selected.IsBlur);
        CopyUpload(upload, foreground!, 0, frameBytes);
        // The copy length comes from the mask span rather than the full pixel count.
        CopyUpload(upload, mask!, maskOffset, personMask.Final.Length);
        if (uploadBackground) CopyUpload(upload, background!, backgroundOffset, frameBytes);
        if (reducedInput != null)
        {
            CopyUpload(upload, this.reducedInput!, reducedOffset, checked(rw * rh * 4));
            Gaussian(rw, rh);
        }
        // Blend runs over the full output size whether or not a blur was computed.
        commands!.SetPipelineState(blend);
        Dispatch(profile.Width, profile.Height);
        CopyOutput(false, 0);
        SubmitAndWait(out long submitted, out long completed);

        ReadOutput(destination.Pixels.Span, destination.Pixels.Stride);
        if (uploadBackground)
        {
            // Updated only after a successful wait, so a failed submission forces a re-upload next
            // time.
            cachedBackgroundId = selected.ImmutableContentId;
            BackgroundUploads++;
        }
        if (TimingsEnabled)
            LastTimings = new GpuCompositionTimings(t2 - t1, t1 - t0, submitted - t2, completed - submitted, Stamp() - completed);
    }

    /// <summary>
    /// Returns 0 when timing is off, avoiding timestamp calls.
    /// </summary>
    long Stamp() => TimingsEnabled ? Stopwatch.GetTimestamp() : 0;

    unsafe void Begin(int rw, int rh, int strength, bool mirror, bool blurMode)
    {
        var f = foreground!; var m = mask!; var b = background!; var ri = reducedInput!;
        var t = temporary!; var r = reduced!; var o = output!;
        // Buffers decay to COMMON (0) after executed work completes, and every frame waits for
        // completion, so the tracked states are reset to match.
        o.State = f.State = m.State = b.State = ri.State = t.State = r.State = 0;
        // Resetting the allocator is valid only because the previous submission was waited on.
        allocator!.Reset();
        commands!.Reset(allocator, null);
        commands.SetComputeRootSignature(root!);
        var constants = stackalloc uint[9];
        constants[0] = (uint)profile.Width; constants[1] = (uint)profile.Height;
        // strength indexes radii, so values outside 0..100 throw here.
        constants[2] = (uint)rw; constants[3] = (uint)rh; constants[4] = (uint)radii[strength];
        constants[5] = (uint)strength; constants[6] = mirror ? 1u : 0u;
        constants[7] = blurMode ? 1u : 0u; constants[8] = (uint)outputStride;
        commands.SetComputeRoot32BitConstants(0, 9, constants, 0);
        commands.SetComputeRootShaderResourceView(1, f.Address);
        commands.SetComputeRootShaderResourceView(2, m.Address);
        commands.SetComputeRootShaderResourceView(3, b.Address);
        commands.SetComputeRootShaderResourceView(4, ri.Address);
        commands.SetComputeRootShaderResourceView(5, weights!.Address);
        commands.SetComputeRootUnorderedAccessView(6, t.Address);
        commands.SetComputeRootUnorderedAccessView(7, r.Address);
        commands.SetComputeRootUnorderedAccessView(8, o.Address);
        Transition(o, Unordered);
        Transition(r, Unordered);
        Transition(t, Unordered);
        // The cached background is still made readable on frames that skip its upload.
        if (!blurMode) Transition(b, ReadState);
    }

    void CopyUpload(GpuBuffer upload, GpuBuffer target, int offset, int count)
    {
        Transition(target, CopyDestination);
        // Reads from the upload buffer at the given offset into offset 0 of the target.
        commands!.CopyBufferRegion(target.Resource, 0, upload.Resource, (ulong)offset, (ulong)count);
        Transition(target, ReadState);
    }

    unsafe void Transition(GpuBuffer buffer, D3D12_RESOURCE_STATES state)
    {
        // Skipping equal states avoids an invalid no-op barrier; the buffer's State field is the
        // only record of its GPU state.
        if (buffer.State == state) return;
        var barrier = new D3D12_RESOURCE_BARRIER
        {
            Type = D3D12_RESOURCE_BARRIER_TYPE_TRANSITION
        };
        barrier.Anonymous.Transition = new D3D12_RESOURCE_TRANSITION_BARRIER_unmanaged
        {
            pResource = (ID3D12Resource_unmanaged*)buffer.Pointer,
            StateBefore = buffer.State,
            StateAfter = state,
            Subresource = 0xFFFFFFFF
        };
        barriers[0] = barrier;
        commands!.ResourceBarrier(1, barriers);
        buffer.State = state;
    }

    /// <summary>
    /// Makes a dispatch's writes to this UAV visible to the next dispatch that reads it.
    /// </summary>
    unsafe void UavBarrier(GpuBuffer buffer)
    {
        var barrier = new D3D12_RESOURCE_BARRIER
        {
            Type = D3D12_RESOURCE_BARRIER_TYPE_UAV
        };
        barrier.Anonymous.UAV.pResource = (ID3D12Resource_unmanaged*)buffer.Pointer;
        barriers[0] = barrier;
        commands!.ResourceBarrier(1, barriers);
    }

    void Gaussian(int width, int height)
    {
        commands!.SetPipelineState(horizontal);
        Dispatch(width, height);
        // Orders the horizontal pass's writes to temporary before the vertical pass.
        UavBarrier(temporary!);
        commands.SetPipelineState(vertical);
        Dispatch(width, height);
        // Orders the vertical pass's writes to reduced before the following blend or upscale
        // dispatch.
        UavBarrier(reduced!);
    }

    /// <summary>
    /// Rounds up to 16x8 groups: 1920x1080 gives 120x135 groups.
    /// </summary>
    void Dispatch(int width, int height)
        => commands!.Dispatch((uint)(width + 15) / 16, (uint)(height + 7) / 8, 1);

    void CopyOutput(bool copyReduced, int reducedBytes)
    {
        Transition(output!, CopySource);
        commands!.CopyBufferRegion(readback!.Resource, 0, output!.Resource, 0, (ulong)outputBytes);
        if (copyReduced)
        {
            Transition(reduced!, CopySource);
            commands.CopyBufferRegion(readback.Resource, (ulong)outputBytes, reduced!.Resource,
                0, (ulong)reducedBytes);
        }
    }
    void SubmitAndWait(out long submittedAt, out long completedAt)
    {
        // The list must be closed before execution.
        commands!.Close();
        // The guard's lock is shared by every instance given the same guard (the process-wide one
        // by default), so their submissions run one at a time.
        lock (submissionGuard.SyncRoot)
        {
            submissionGuard.VerifyAdmission();
            try
            {
                // The lifetime learns the pending fence value before the work reaches the queue.
                submission!.MarkSubmitted(++fenceValue);
                owner.Queue!.ExecuteCommandLists(1, commandLists);
                // The fence reaches fenceValue once the list finishes executing.
                owner.Queue.Signal(fence!, fenceValue);
                submittedAt = Stamp();
                submission!.Wait();
                owner.VerifyDevice();
                completedAt = Stamp();
            }
            catch
            {
                // Any failure after admission disables the guard, so later submissions are refused
                // by VerifyAdmission.
                submissionGuard.Disable();
                throw;
            }
        }
    }

    unsafe void ReadOutput(Span<byte> destination, int stride)
    {
        var source = new ReadOnlySpan<byte>(readback!.Mapped, outputBytes);
        // Matching strides allow one copy that includes the row padding.
        if (stride == outputStride)
        {
            source.CopyTo(destination);
            return;
        }
        // Otherwise only Width*4 bytes per row are copied; width 1000 reads 4000 bytes from each
        // 4096-byte row.
        for (int y = 0; y < profile.Height; y++)
            source.Slice(y * outputStride, profile.Width * 4)
                .CopyTo(destination.Slice(y * stride, profile.Width * 4));
    }

    internal unsafe void RenderGaussianForTest(ReadOnlySpan<byte> input, int width, int height,
        int strength, Span<byte> reducedOutput, Span<byte> upscaledOutput)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        owner.VerifyDevice();
        int count = checked(width * height * 4);
        // count must fit the reduced buffers, and upscaledOutput must be exactly one tightly
        // packed frame.
        if (width <= 0 || height <= 0 || count > reducedCapacity * 4
            || input.Length != count || reducedOutput.Length != count
            || upscaledOutput.Length != frameBytes)
            throw new ArgumentException("Gaussian test buffers differ from the configured dimensions.");
        // The unsigned cast also rejects negative strengths.
        ArgumentOutOfRangeException.ThrowIfGreaterThan((uint)strength, 100u);
        upload!.Write(input, reducedOffset);
        Begin(width, height, strength, false, true);
        CopyUpload(upload, reducedInput!, reducedOffset, count);
        Gaussian(width, height);
        // Upscale replaces blend, so the output is the blurred reduced image scaled to full size.
        commands!.SetPipelineState(upscale);
        Dispatch(profile.Width, profile.Height);
        CopyOutput(true, count);
        SubmitAndWait(out _, out _);
        // The reduced result sits in the readback buffer directly after the output region.
        new ReadOnlySpan<byte>(readback!.Mapped, outputBytes + count)
            .Slice(outputBytes).CopyTo(reducedOutput);
        ReadOutput(upscaledOutput, profile.Width * 4);
    }

    public void Dispose()
    {
        if (disposed) return;
        // disposed is set only after the owner check passes, so a failed check leaves the object
        // usable.
        owner.VerifyOwner();
        disposed = true;
        // Without a submission lifetime, as after an early constructor failure, resources are
        // released at once; otherwise the lifetime runs ReleaseResources itself.
        if (submission == null) { ReleaseResources(); return; }
        submission.Dispose();
    }

    void ReleaseResources()
    {
        // Clears the cached reference before the command list is released.
        commandLists[0] = null!;
        D3D12CompositionContext.Release(ref commands);
        D3D12CompositionContext.Release(ref allocator);
        D3D12CompositionContext.Release(ref horizontal);
        D3D12CompositionContext.Release(ref vertical);
        D3D12CompositionContext.Release(ref blend);
        D3D12CompositionContext.Release(ref upscale);
        D3D12CompositionContext.Release(ref root);
        D3D12CompositionContext.Release(ref fence);
        upload?.Dispose();
        foreground?.Dispose();
        mask?.Dispose();
        background?.Dispose();
        reducedInput?.Dispose();
        temporary?.Dispose();
        reduced?.Dispose();
        output?.Dispose();
        readback?.Dispose();
        weights?.Dispose();
        preparation?.Dispose();
        // The owning context is disposed only when the submission lifetime reports that it retains
        // it.
        if (RetainsOwner) owner.Dispose();
    }

    private sealed unsafe class NativeCompletionSource(ID3D12Fence fence)
        : IGpuCompletionSource
    {
        public bool IsComplete(ulong value) => fence.GetCompletedValue() >= value;
        /// <summary>
        /// Arms the event for the fence value, then returns false if the timeout elapses first.
        /// </summary>
        public bool Wait(AutoResetEvent completion, ulong value, int timeoutMilliseconds)
        {
            fence.SetEventOnCompletion(value, new HANDLE(completion.SafeWaitHandle.DangerousGetHandle()));
            return completion.WaitOne(timeoutMilliseconds);
        }
    }
}
