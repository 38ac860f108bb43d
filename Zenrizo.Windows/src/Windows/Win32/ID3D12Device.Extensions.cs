/*
 * Extension methods that let managed code call Direct3D 12 device and device-child methods with
 * spans, in/ref/out values, strings, SafeHandles and generic interface results instead of raw
 * pointers. Each wrapper pins its managed arguments with fixed, turns span lengths into the count
 * or size arguments, and forwards to the pointer-taking method of the same name on the interface.
 * The generic creators share one path: get T's interface id from ComOrWinRTObjectMarshaller, let
 * the native call write an untyped pointer, convert that pointer to a managed object cast to T,
 * and release the native pointer in a finally block.
 */
#nullable enable

namespace Windows.Win32
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal static unsafe class Graphics_Direct3D12_ID3D12DeviceChild_Extensions
    {
        /// <inheritdoc cref="ID3D12DeviceChild.GetPrivateData" />
        internal static void GetPrivateData(this global::Windows.Win32.Graphics.Direct3D12.ID3D12DeviceChild @this, in global::System.Guid guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pData)
        {
            // Pinning the in Guid gives it a stable address, but that address is valid only inside
            // the fixed block, so the native call has to stay inside it.
            fixed (global::System.Guid* _guid = &guid)
            fixed (byte* _pData = &pData.GetPinnableReference())
            {
                // A failing HRESULT is thrown as an exception.
                @this.GetPrivateData(_guid, ref pDataSize, _pData);
            }
        }

        /// <inheritdoc cref="ID3D12DeviceChild.SetPrivateData" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void SetPrivateData(this global::Windows.Win32.Graphics.Direct3D12.ID3D12DeviceChild @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pData)
        {
            // An empty pData pins to a null pointer and its Length of 0 becomes the size, so an
            // empty span passes no data at all; a 16-byte span passes size 16.
            fixed (global::System.Guid* _guid = &guid)
            fixed (byte* _pData = &pData.GetPinnableReference())
            {
                // The cast to uint loses nothing because a span's Length is never negative.
                @this.SetPrivateData(_guid, (uint)pData.Length, _pData);
            }
        }

        /// <inheritdoc cref="ID3D12DeviceChild.SetPrivateDataInterface" />
        internal static void SetPrivateDataInterface(this global::Windows.Win32.Graphics.Direct3D12.ID3D12DeviceChild @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] object pData)
        {
            // Only the Guid needs pinning; pData goes to the interface method unchanged as an
            // object.
            fixed (global::System.Guid* _guid = &guid)
            {
                @this.SetPrivateDataInterface(_guid, pData);
            }
        }

        /// <inheritdoc cref="ID3D12DeviceChild.SetName" />
        internal static void SetName(this global::Windows.Win32.Graphics.Direct3D12.ID3D12DeviceChild @this, string Name)
        {
            // Pinning a string yields a pointer to its first char, and .NET keeps a zero char
            // after the content, so the pointer serves as a zero-terminated wide string; a null
            // Name pins to a null pointer rather than throwing.
            fixed (char* _Name = Name)
            {
                // The PCWSTR conversion happens inside the fixed block, so the pointer it carries
                // still points at pinned text while the call runs.
                @this.SetName((global::Windows.Win32.Foundation.PCWSTR)_Name);
            }
        }

        /// <inheritdoc cref="ID3D12DeviceChild.GetDevice" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void GetDevice<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12DeviceChild @this, out T ppvDevice)
            where T : class
        {
            // Starting at null lets the finally block tell whether the native call produced a
            // pointer that needs releasing.
            void* _ppvDevice_native = null;
            try
            {
                // T's interface id is kept in a stack local so its address can be passed. A stack
                // local needs no pinning. This id tells the native side which interface of the
                // device to return.
                global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.GetDevice(&__iid_T, out _ppvDevice_native);
                // The raw pointer becomes a managed object and is cast to T. If the object is of
                // another type, the cast throws InvalidCastException, and the finally block still
                // runs. A null result stays null.
                ppvDevice = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppvDevice_native)!;
            }
            finally
            {
                // Release runs on success and on failure, dropping the reference held by the
                // native pointer once the managed object has been made from it; a pointer that
                // stayed null is skipped.
                if (_ppvDevice_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppvDevice_native);
                }
            }
        }
    }

    /// <summary>
    /// Wrappers for ID3D12Device. The first four repeat the private-data and name wrappers for the
    /// device itself. The rest cover creation methods returning a generic T, feature and footprint
    /// queries, descriptor and residency calls, shared handles and structure-returning getters.
    /// OverloadResolutionPriority(1) makes the compiler prefer a marked wrapper over an equally
    /// applicable overload with lower priority.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal static unsafe class Graphics_Direct3D12_ID3D12Device_Extensions
    {
        /// <inheritdoc cref="ID3D12Object.GetPrivateData" />
        internal static void GetPrivateData(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::System.Guid guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pData)
        {
            // Same pinning as the device-child version: the Guid and the data span are pinned for
            // the call, and an empty span arrives as a null pointer.
            fixed (global::System.Guid* _guid = &guid)
            fixed (byte* _pData = &pData.GetPinnableReference())
            {
                // pDataSize is passed by reference, so whatever value the native method writes
                // back is visible to the caller after return.
                @this.GetPrivateData(_guid, ref pDataSize, _pData);
            }
        }

        /// <inheritdoc cref="ID3D12Object.SetPrivateData" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void SetPrivateData(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pData)
        {
            // The span's own length supplies the size, so this overload cannot pass a size that
            // disagrees with the buffer it points to.
            fixed (global::System.Guid* _guid = &guid)
            fixed (byte* _pData = &pData.GetPinnableReference())
            {
                @this.SetPrivateData(_guid, (uint)pData.Length, _pData);
            }
        }

        /// <inheritdoc cref="ID3D12Object.SetPrivateDataInterface" />
        internal static void SetPrivateDataInterface(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] object pData)
        {
            fixed (global::System.Guid* _guid = &guid)
            {
                @this.SetPrivateDataInterface(_guid, pData);
            }
        }

        /// <inheritdoc cref="ID3D12Object.SetName" />
        internal static void SetName(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, string Name)
        {
            // A null Name pins to a null pointer and is forwarded as such; nothing here checks it.
            fixed (char* _Name = Name)
            {
                @this.SetName((global::Windows.Win32.Foundation.PCWSTR)_Name);
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateCommandQueue" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateCommandQueue<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_QUEUE_DESC pDesc, out T ppCommandQueue)
            where T : class
        {
            // Same ownership path as GetDevice above: the native out pointer is tracked here so
            // the finally block can release it after conversion or after a failure.
            void* _ppCommandQueue_native = null;
            try
            {
                // The description is pinned only around the native call and the conversion; the
                // release in finally runs after the pin ends, which works because it uses only the
                // saved native pointer.
                fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_QUEUE_DESC* _pDesc = &pDesc)
                {
                    // The id is computed before the call because the native method takes its
                    // address.
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateCommandQueue(_pDesc, &__iid_T, out _ppCommandQueue_native);
                    ppCommandQueue = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppCommandQueue_native)!;
                }
            }
            finally
            {
                if (_ppCommandQueue_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppCommandQueue_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateCommandAllocator" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateCommandAllocator<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, global::Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_LIST_TYPE type, out T ppCommandAllocator)
            where T : class
        {
            // There is nothing to pin here, since type is an enum passed by value; the extra
            // braces only scope the locals.
            void* _ppCommandAllocator_native = null;
            try
            {
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateCommandAllocator(type, &__iid_T, out _ppCommandAllocator_native);
                    ppCommandAllocator = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppCommandAllocator_native)!;
                }
            }
            finally
            {
                if (_ppCommandAllocator_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppCommandAllocator_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateGraphicsPipelineState" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateGraphicsPipelineState<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_GRAPHICS_PIPELINE_STATE_DESC pDesc, out T ppPipelineState)
            where T : class
        {
            // pDesc is forwarded with in to an overload that takes it by reference, so this method
            // has no fixed block for it.
            void* _ppPipelineState_native = null;
            try
            {
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateGraphicsPipelineState(in pDesc, &__iid_T, out _ppPipelineState_native);
                    ppPipelineState = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppPipelineState_native)!;
                }
            }
            finally
            {
                if (_ppPipelineState_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppPipelineState_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateComputePipelineState" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateComputePipelineState<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_COMPUTE_PIPELINE_STATE_DESC pDesc, out T ppPipelineState)
            where T : class
        {
            // Same shape as CreateGraphicsPipelineState: the compute description goes on by in
            // reference, and only the result pointer needs cleanup.
            void* _ppPipelineState_native = null;
            try
            {
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateComputePipelineState(in pDesc, &__iid_T, out _ppPipelineState_native);
                    ppPipelineState = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppPipelineState_native)!;
                }
            }
            finally
            {
                if (_ppPipelineState_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppPipelineState_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateCommandList" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateCommandList<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, uint nodeMask, global::Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_LIST_TYPE type, global::Windows.Win32.Graphics.Direct3D12.ID3D12CommandAllocator pCommandAllocator, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct3D12.ID3D12PipelineState pInitialState, out T ppCommandList)
            where T : class
        {
            // pInitialState is marked optional and may be null; both interface arguments go as
            // managed objects, while only the new command list comes back as a raw pointer to
            // convert and release.
            void* _ppCommandList_native = null;
            try
            {
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateCommandList(nodeMask, type, pCommandAllocator, pInitialState, &__iid_T, out _ppCommandList_native);
                    ppCommandList = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppCommandList_native)!;
                }
            }
            finally
            {
                if (_ppCommandList_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppCommandList_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.CheckFeatureSupport" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CheckFeatureSupport(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, global::Windows.Win32.Graphics.Direct3D12.D3D12_FEATURE Feature, global::System.Span<byte> pFeatureSupportData)
        {
            // The span's length in bytes is the size argument, so a span of 8 bytes passes size 8;
            // an empty span pins to a null pointer with size 0.
            fixed (byte* _pFeatureSupportData = &pFeatureSupportData.GetPinnableReference())
            {
                @this.CheckFeatureSupport(Feature, _pFeatureSupportData, (uint)pFeatureSupportData.Length);
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateDescriptorHeap" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateDescriptorHeap<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_HEAP_DESC pDescriptorHeapDesc, out T ppvHeap)
            where T : class
        {
            // The heap description is pinned and passed by address; the created heap follows the
            // same convert-then-release path as the other creators.
            void* _ppvHeap_native = null;
            try
            {
                fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_HEAP_DESC* _pDescriptorHeapDesc = &pDescriptorHeapDesc)
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateDescriptorHeap(_pDescriptorHeapDesc, &__iid_T, out _ppvHeap_native);
                    ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppvHeap_native)!;
                }
            }
            finally
            {
                if (_ppvHeap_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppvHeap_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateRootSignature" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateRootSignature<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, uint nodeMask, void* pBlobWithRootSignature, nuint blobLengthInBytes, out T ppvRootSignature)
            where T : class
        {
            // The blob pointer and its byte length are forwarded unchanged; nothing here pins or
            // checks that memory, so the caller must keep it valid for the duration of the call.
            void* _ppvRootSignature_native = null;
            try
            {
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateRootSignature(nodeMask, pBlobWithRootSignature, blobLengthInBytes, &__iid_T, out _ppvRootSignature_native);
                    ppvRootSignature = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppvRootSignature_native)!;
                }
            }
            finally
            {
                if (_ppvRootSignature_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppvRootSignature_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateSampler" />
        internal static void CreateSampler(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_SAMPLER_DESC pDesc, global::Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor)
        {
            // The sampler description is pinned and passed by address, and DestDescriptor goes by
            // value; there is no result to convert.
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_SAMPLER_DESC* _pDesc = &pDesc)
            {
                @this.CreateSampler(_pDesc, DestDescriptor);
            }
        }

        /// <inheritdoc cref="ID3D12Device.CopyDescriptors" />
        internal static void CopyDescriptors(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE> pDestDescriptorRangeStarts, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<uint> pDestDescriptorRangeSizes, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE> pSrcDescriptorRangeStarts, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<uint> pSrcDescriptorRangeSizes, global::Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapsType)
        {
            // All four spans are pinned before any length check, so an empty span of either kind
            // reaches the native call as a null pointer.
            fixed (uint* _pSrcDescriptorRangeSizes = &pSrcDescriptorRangeSizes.GetPinnableReference())
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE* _pSrcDescriptorRangeStarts = &pSrcDescriptorRangeStarts.GetPinnableReference())
            fixed (uint* _pDestDescriptorRangeSizes = &pDestDescriptorRangeSizes.GetPinnableReference())
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE* _pDestDescriptorRangeStarts = &pDestDescriptorRangeStarts.GetPinnableReference())
            {
                // A starts span and a sizes span must match in length only when both are
                // non-empty. An empty sizes span leaves the count to the starts span. For example,
                // 3 starts with 3 sizes passes, and 3 starts with 2 sizes throws ArgumentException
                // before any native call.
                if (!pDestDescriptorRangeStarts.IsEmpty && !pDestDescriptorRangeSizes.IsEmpty && pDestDescriptorRangeStarts.Length != pDestDescriptorRangeSizes.Length)
                {
                    throw new global::System.ArgumentException();
                }

                // The source side is checked by the same rule, independently of the destination
                // side, so the two counts may differ, as in 1 destination range against 4 source
                // ranges.
                if (!pSrcDescriptorRangeStarts.IsEmpty && !pSrcDescriptorRangeSizes.IsEmpty && pSrcDescriptorRangeStarts.Length != pSrcDescriptorRangeSizes.Length)
                {
                    throw new global::System.ArgumentException();
                }
                // Each count is the sizes length when sizes are given, else the starts length. For
                // example, 2 starts and no sizes give count 2 with a null sizes pointer. No starts
                // with 5 sizes give count 5 with a null starts pointer.
                @this.CopyDescriptors((uint)(pDestDescriptorRangeSizes.IsEmpty ? pDestDescriptorRangeStarts.Length : pDestDescriptorRangeSizes.Length), _pDestDescriptorRangeStarts, _pDestDescriptorRangeSizes, (uint)(pSrcDescriptorRangeSizes.IsEmpty ? pSrcDescriptorRangeStarts.Length : pSrcDescriptorRangeSizes.Length), _pSrcDescriptorRangeStarts, _pSrcDescriptorRangeSizes, DescriptorHeapsType);
            }
        }

        /// <inheritdoc cref="ID3D12Device.GetResourceAllocationInfo" />
        internal static global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_ALLOCATION_INFO GetResourceAllocationInfo(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, uint visibleMask, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC> pResourceDescs)
        {
            // An empty descriptions span pins to a null pointer, which reaches the native call
            // together with a count of 0.
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC* _pResourceDescs = &pResourceDescs.GetPinnableReference())
            {
                global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_ALLOCATION_INFO _result = default;
                // The native method writes the structure through the pointer and returns it, so
                // the caller's copy is read from that pointer. The span length is passed as the
                // description count, after visibleMask.
                return *@this.GetResourceAllocationInfo_StructReturn(&_result, visibleMask, (uint)pResourceDescs.Length, _pResourceDescs);
            }
        }

        /// <inheritdoc cref="ID3D12Device.GetCustomHeapProperties" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_PROPERTIES GetCustomHeapProperties(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, uint nodeMask, global::Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_TYPE heapType)
        {
            // The heap properties come back the same way as the allocation info above: a default
            // local is passed by address, and the structure read from the returned pointer is
            // copied to the caller.
            global::Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_PROPERTIES _result = default;
            return *@this.GetCustomHeapProperties_StructReturn(&_result, nodeMask, heapType);
        }

        /// <inheritdoc cref="ID3D12Device.CreateHeap" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateHeap<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_DESC pDesc, out T ppvHeap)
            where T : class
        {
            // Like CreateDescriptorHeap, but the pinned description is a D3D12_HEAP_DESC; the
            // created heap is converted to T and the native pointer released.
            void* _ppvHeap_native = null;
            try
            {
                fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_DESC* _pDesc = &pDesc)
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateHeap(_pDesc, &__iid_T, out _ppvHeap_native);
                    ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppvHeap_native)!;
                }
            }
            finally
            {
                if (_ppvHeap_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppvHeap_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.OpenSharedHandle(global::Windows.Win32.Foundation.HANDLE,System.Guid*,System.Object*)" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void OpenSharedHandle<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, global::System.Runtime.InteropServices.SafeHandle NTHandle, out T ppvObj)
            where T : class
        {
            // Records whether DangerousAddRef took a reference, so the finally block releases only
            // a reference that was actually taken.
            var _NTHandle_gotRef = false;
            void* _ppvObj_native = null;
            try
            {
                global::Windows.Win32.Foundation.HANDLE _NTHandle_local;
                // A null handle throws ArgumentNullException before any interface id lookup or
                // native call, and the finally block then finds nothing to release.
                if (NTHandle is not null)
                {
                    // Taking a reference stops the SafeHandle from being closed and freed while
                    // its raw value is in use by the native call.
                    NTHandle.DangerousAddRef(ref _NTHandle_gotRef);
                    // The raw value is read only after the reference is taken, so it stays usable
                    // until DangerousRelease in the finally block.
                    _NTHandle_local = (global::Windows.Win32.Foundation.HANDLE)NTHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("NTHandle");
                }

                global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                // Only the raw handle value is passed; the SafeHandle itself is neither closed nor
                // taken over here, so it still belongs to the caller afterwards.
                @this.OpenSharedHandle(_NTHandle_local, &__iid_T, out _ppvObj_native);
                ppvObj = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppvObj_native)!;
            }
            finally
            {
                // The SafeHandle reference is released first, then the native object pointer; each
                // release has its own guard, so a failure at any step leaves no extra reference
                // behind.
                if (_NTHandle_gotRef)
                    NTHandle.DangerousRelease();
                if (_ppvObj_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppvObj_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.OpenSharedHandleByName" />
        internal static void OpenSharedHandleByName(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, string Name, uint Access, out global::Microsoft.Win32.SafeHandles.SafeFileHandle pNTHandle)
        {
            // A null Name pins to a null pointer and is passed on as such.
            fixed (char* _Name = Name)
            {
                // The output handle is created before the call with value 0 and ownsHandle true,
                // and SafeFileHandle treats 0 as invalid. If the native call throws, the caller's
                // variable already holds this invalid handle.
                pNTHandle = new global::Microsoft.Win32.SafeHandles.SafeFileHandle((nint)0, true);
                global::Windows.Win32.Foundation.HANDLE __local_pNTHandle;
                // The native method writes the opened handle into a local HANDLE, not into the
                // SafeFileHandle directly.
                @this.OpenSharedHandleByName((global::Windows.Win32.Foundation.PCWSTR)_Name, Access, &__local_pNTHandle);
                // InitHandle stores the raw value in the existing SafeFileHandle, which then owns
                // it and closes it when disposed or finalized.
                global::System.Runtime.InteropServices.Marshal.InitHandle(pNTHandle, (nint)__local_pNTHandle);
            }
        }

        /// <inheritdoc cref="ID3D12Device.MakeResident" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void MakeResident(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, global::Windows.Win32.Graphics.Direct3D12.ID3D12Pageable[] ppObjects)
        {
            // A null array gives a count of 0 and is forwarded as null; otherwise the count is the
            // array length, so 3 pageables give count 3.
            @this.MakeResident((uint)(ppObjects is null ? 0 : ppObjects.Length), ppObjects);
        }

        /// <inheritdoc cref="ID3D12Device.Evict" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void Evict(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, global::Windows.Win32.Graphics.Direct3D12.ID3D12Pageable[] ppObjects)
        {
            // Counted the same way as MakeResident: the array length, or 0 for a null array.
            @this.Evict((uint)(ppObjects is null ? 0 : ppObjects.Length), ppObjects);
        }

        /// <inheritdoc cref="ID3D12Device.CreateFence" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateFence<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, ulong InitialValue, global::Windows.Win32.Graphics.Direct3D12.D3D12_FENCE_FLAGS Flags, out T ppFence)
            where T : class
        {
            // InitialValue and Flags are plain values, so only the returned fence pointer needs
            // handling.
            void* _ppFence_native = null;
            try
            {
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateFence(InitialValue, Flags, &__iid_T, out _ppFence_native);
                    ppFence = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppFence_native)!;
                }
            }
            finally
            {
                if (_ppFence_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppFence_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.GetCopyableFootprints" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void GetCopyableFootprints(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC pResourceDesc, uint FirstSubresource, ulong BaseOffset, [global::System.Runtime.InteropServices.Optional] global::System.Span<global::Windows.Win32.Graphics.Direct3D12.D3D12_PLACED_SUBRESOURCE_FOOTPRINT> pLayouts, [global::System.Runtime.InteropServices.Optional] global::System.Span<uint> pNumRows, [global::System.Runtime.InteropServices.Optional] global::System.Span<ulong> pRowSizeInBytes, out ulong pTotalBytes)
        {
            // pTotalBytes is pinned like the spans so the native method writes it in place; each
            // empty optional span pins to a null pointer.
            fixed (ulong* _pTotalBytes = &pTotalBytes)
            fixed (ulong* _pRowSizeInBytes = &pRowSizeInBytes.GetPinnableReference())
            fixed (uint* _pNumRows = &pNumRows.GetPinnableReference())
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_PLACED_SUBRESOURCE_FOOTPRINT* _pLayouts = &pLayouts.GetPinnableReference())
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC* _pResourceDesc = &pResourceDesc)
            {
                // Lengths are compared pairwise and only between spans that are both non-empty, so
                // any of the three may be left empty.
                if (!pLayouts.IsEmpty && !pNumRows.IsEmpty && pLayouts.Length != pNumRows.Length)
                {
                    throw new global::System.ArgumentException();
                }

                if (!pLayouts.IsEmpty && !pRowSizeInBytes.IsEmpty && pLayouts.Length != pRowSizeInBytes.Length)
                {
                    throw new global::System.ArgumentException();
                }
                // With pLayouts empty, this third check is the only one that catches a mismatch
                // between pNumRows and pRowSizeInBytes.
                if (!pNumRows.IsEmpty && !pRowSizeInBytes.IsEmpty && pNumRows.Length != pRowSizeInBytes.Length)
                {
                    throw new global::System.ArgumentException();
                }
                // The subresource count is the first non-empty length in the order
                // pRowSizeInBytes, pNumRows, pLayouts. For example, 4 layouts, no rows and 4 row
                // sizes give 4, and all three empty give 0.
                @this.GetCopyableFootprints(_pResourceDesc, FirstSubresource, (uint)(pRowSizeInBytes.IsEmpty ? (pNumRows.IsEmpty ? pLayouts.Length : pNumRows.Length) : pRowSizeInBytes.Length), BaseOffset, _pLayouts, _pNumRows, _pRowSizeInBytes, _pTotalBytes);
            }
        }

        /// <inheritdoc cref="ID3D12Device.GetCopyableFootprints" />
        internal static void GetCopyableFootprints(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC pResourceDesc, uint FirstSubresource, ulong BaseOffset, [global::System.Runtime.InteropServices.Optional] global::System.Span<global::Windows.Win32.Graphics.Direct3D12.D3D12_PLACED_SUBRESOURCE_FOOTPRINT> pLayouts, [global::System.Runtime.InteropServices.Optional] global::System.Span<uint> pNumRows, [global::System.Runtime.InteropServices.Optional] global::System.Span<ulong> pRowSizeInBytes)
        {
            // Same as the overload above except that there is no pTotalBytes parameter.
            fixed (ulong* _pRowSizeInBytes = &pRowSizeInBytes.GetPinnableReference())
            fixed (uint* _pNumRows = &pNumRows.GetPinnableReference())
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_PLACED_SUBRESOURCE_FOOTPRINT* _pLayouts = &pLayouts.GetPinnableReference())
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC* _pResourceDesc = &pResourceDesc)
            {
                if (!pLayouts.IsEmpty && !pNumRows.IsEmpty && pLayouts.Length != pNumRows.Length)
                {
                    throw new global::System.ArgumentException();
                }

                if (!pLayouts.IsEmpty && !pRowSizeInBytes.IsEmpty && pLayouts.Length != pRowSizeInBytes.Length)
                {
                    throw new global::System.ArgumentException();
                }
                if (!pNumRows.IsEmpty && !pRowSizeInBytes.IsEmpty && pNumRows.Length != pRowSizeInBytes.Length)
                {
                    throw new global::System.ArgumentException();
                }
                // The null in the last position passes no total-bytes pointer; the count rule and
                // length checks match the overload above.
                @this.GetCopyableFootprints(_pResourceDesc, FirstSubresource, (uint)(pRowSizeInBytes.IsEmpty ? (pNumRows.IsEmpty ? pLayouts.Length : pNumRows.Length) : pRowSizeInBytes.Length), BaseOffset, _pLayouts, _pNumRows, _pRowSizeInBytes, null);
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateQueryHeap" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateQueryHeap<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_QUERY_HEAP_DESC pDesc, out T ppvHeap)
            where T : class
        {
            // Query heap creation follows the same pin, convert and release steps as
            // CreateDescriptorHeap.
            void* _ppvHeap_native = null;
            try
            {
                fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_QUERY_HEAP_DESC* _pDesc = &pDesc)
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateQueryHeap(_pDesc, &__iid_T, out _ppvHeap_native);
                    ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppvHeap_native)!;
                }
            }
            finally
            {
                if (_ppvHeap_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppvHeap_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.CreateCommandSignature" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateCommandSignature<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_SIGNATURE_DESC pDesc, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct3D12.ID3D12RootSignature pRootSignature, out T ppvCommandSignature)
            where T : class
        {
            // The root signature is marked optional and is forwarded as a managed object, possibly
            // null, next to the pinned description.
            void* _ppvCommandSignature_native = null;
            try
            {
                fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_SIGNATURE_DESC* _pDesc = &pDesc)
                {
                    global::System.Guid __iid_T = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateCommandSignature(_pDesc, pRootSignature, &__iid_T, out _ppvCommandSignature_native);
                    ppvCommandSignature = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)_ppvCommandSignature_native)!;
                }
            }
            finally
            {
                if (_ppvCommandSignature_native is not null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)_ppvCommandSignature_native);
                }
            }
        }

        /// <inheritdoc cref="ID3D12Device.GetResourceTiling(global::Windows.Win32.Graphics.Direct3D12.ID3D12Resource,System.UInt32*,global::Windows.Win32.Graphics.Direct3D12.D3D12_PACKED_MIP_INFO*,global::Windows.Win32.Graphics.Direct3D12.D3D12_TILE_SHAPE*,System.UInt32*,System.UInt32,global::Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING*)" />
        internal static void GetResourceTiling(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, global::Windows.Win32.Graphics.Direct3D12.ID3D12Resource pTiledResource, out uint pNumTilesForEntireResource, out global::Windows.Win32.Graphics.Direct3D12.D3D12_PACKED_MIP_INFO pPackedMipDesc, out global::Windows.Win32.Graphics.Direct3D12.D3D12_TILE_SHAPE pStandardTileShapeForNonPackedMips, ref uint pNumSubresourceTilings, uint FirstSubresourceTilingToGet, global::System.Span<global::Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING> pSubresourceTilingsForNonPackedMips)
        {
            // Every out and ref argument is pinned so the native method writes straight into the
            // caller's variables; pNumSubresourceTilings is ref, so its value goes in and any
            // value written back is seen by the caller.
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING* _pSubresourceTilingsForNonPackedMips = &pSubresourceTilingsForNonPackedMips.GetPinnableReference())
            fixed (uint* _pNumSubresourceTilings = &pNumSubresourceTilings)
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_TILE_SHAPE* _pStandardTileShapeForNonPackedMips = &pStandardTileShapeForNonPackedMips)
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_PACKED_MIP_INFO* _pPackedMipDesc = &pPackedMipDesc)
            fixed (uint* _pNumTilesForEntireResource = &pNumTilesForEntireResource)
            {
                @this.GetResourceTiling(pTiledResource, _pNumTilesForEntireResource, _pPackedMipDesc, _pStandardTileShapeForNonPackedMips, _pNumSubresourceTilings, FirstSubresourceTilingToGet, _pSubresourceTilingsForNonPackedMips);
            }
        }

        /// <inheritdoc cref="ID3D12Device.GetResourceTiling(global::Windows.Win32.Graphics.Direct3D12.ID3D12Resource,System.UInt32*,global::Windows.Win32.Graphics.Direct3D12.D3D12_PACKED_MIP_INFO*,global::Windows.Win32.Graphics.Direct3D12.D3D12_TILE_SHAPE*,System.UInt32*,System.UInt32,global::Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING*)" />
        internal static void GetResourceTiling(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this, global::Windows.Win32.Graphics.Direct3D12.ID3D12Resource pTiledResource, uint FirstSubresourceTilingToGet, global::System.Span<global::Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING> pSubresourceTilingsForNonPackedMips)
        {
            // Only the tilings span is pinned; an empty span becomes a null pointer.
            fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING* _pSubresourceTilingsForNonPackedMips = &pSubresourceTilingsForNonPackedMips.GetPinnableReference())
            {
                // The other four pointer arguments, including the tiling count, go as null, so the
                // caller gets back only what the native method writes into the span.
                @this.GetResourceTiling(pTiledResource, null, null, null, null, FirstSubresourceTilingToGet, _pSubresourceTilingsForNonPackedMips);
            }
        }

        /// <inheritdoc cref="ID3D12Device.GetAdapterLuid" />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.LUID GetAdapterLuid(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device @this)
        {
            // The LUID comes back by the same route as GetCustomHeapProperties: a default local is
            // passed by address, and the value is copied from the returned pointer.
            global::Windows.Win32.Foundation.LUID _result = default;
            return *@this.GetAdapterLuid_StructReturn(&_result);
        }
    }
}
