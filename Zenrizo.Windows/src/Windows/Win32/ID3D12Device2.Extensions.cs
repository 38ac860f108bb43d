namespace Windows.Win32
{
    /// <summary>
    /// Extension helpers for ID3D12Device2 that pin spans, in-structs and strings, pass counts
    /// taken from span or array lengths, and wrap each returned interface pointer in a managed
    /// object of the caller's chosen type. A span argument that is empty or defaulted reaches the
    /// device as a null pointer, because GetPinnableReference yields a null reference for an empty
    /// span.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal static unsafe class Graphics_Direct3D12_ID3D12Device2_Extensions
    {
        /// <summary>Gets application-defined data from a device.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="guid">The GUID associated with the data.</param>
        /// <param name="pDataSize">A reference to a variable that receives the maximum number of bytes to return in <paramref name="pData" />; upon retrieve, receives the actual size of the data. If <paramref name="pData" /> is <see langword="null" />, then upon retrieving the size of the data, this function ignores the initial value of <paramref name="pDataSize" />. Typically, you would call this to first determine how much data there is, then call again.</param>
        /// <param name="pData">Type: <b>void*</b> <para>Pointer to the device data. If this parameter is <b>NULL</b>, this function ignores the <b>UINT*</b> parameter and the <b>DWORD</b> parameter, and places the amount of data determined by the associated GUID, in the <b>uint*</b>. If this not is <b>NULL</b>, the <b>DWORD</b> parameter will specify information about the amount data to return, and the data will be copied to the <b>void*</b>.</para></param>
        internal static void GetPrivateData(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::System.Guid guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pData)
        {
            // An empty pData pins to a null pointer, which turns the call into a size query:
            // pDataSize receives the stored byte count and no data is copied. Call it once with an
            // empty span to learn the size, then again with a span of that length.
            fixed (byte* pPData = &pData.GetPinnableReference())
            {
                fixed (global::System.Guid* _guid = &guid)
                {
                    // pDataSize is passed by reference in both directions. On input it is the
                    // capacity of pData, so it must not exceed pData.Length, because the device
                    // may write that many bytes through pPData.
                    @this.GetPrivateData(_guid, ref pDataSize, pPData);
                }
            }
        }

        /// <summary>Set application-defined data to a device.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="guid">The GUID associated with the data.</param>
        /// <param name="pData">Type: <b>const void*</b> <para>Pointer to the data to be stored with the device.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void SetPrivateData(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pData)
        {
            // An empty span sends a null pointer and a length of zero. The span's own length is
            // the size, so the stored block is exactly pData.Length bytes.
            fixed (byte* pPData = &pData.GetPinnableReference())
            {
                fixed (global::System.Guid* _guid = &guid)
                {
                    // The uint cast cannot overflow here, because a span length is a non-negative
                    // int.
                    @this.SetPrivateData(_guid, (uint)pData.Length, pPData);
                }
            }
        }

        /// <summary>Associate an IUnknown-derived interface with device and define the application-defined data area.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="guid">The GUID associated with the data.</param>
        /// <param name="pData">Type: <b>const <see cref="T:global::Windows.Win32.Foundation.IUnknown" />*</b> <para>A pointer to the data to be stored with the device.  This pointer can be <see langword="null" />.</para></param>
        internal static void SetPrivateDataInterface(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] object pData)
        {
            // The guid is pinned only for the duration of the call, so the device receives a
            // stable address for the key.
            fixed (global::System.Guid* _guid = &guid)
            {
                @this.SetPrivateDataInterface(_guid, pData);
            }
        }

        /// <summary>Sets the name of the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12device">ID3D12Device</a>.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="Name">Type: <b>LPCWSTR</b> <para>A pointer to a <b>NULL</b>-terminated UNICODE string to set the device name to.</para></param>
        internal static void SetName(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, string Name)
        {
            // Pinning a .NET string yields a pointer to its characters followed by a terminating
            // null char, which is the NUL-terminated wide string the device reads. A null Name
            // pins to a null pointer.
            fixed (char* pName = Name)
            {
                @this.SetName((global::Windows.Win32.Foundation.PCWSTR)pName);
            }
        }

        /// <summary>Creates a command queue.</summary>
        /// <para>To create a command queue;</para>
        /// <para>1. A D3D12_COMMAND_QUEUE_DESC structure to describe a command queue. </para>
        /// <para>2. Then in CreateCommandQueue, pass the queue description to pDesc. </para>
        /// <para>3. In Riid, pass the GUID of the ID3D12CommandQueue interface. To do this, use the __uuidof macro. </para>
        /// <para>4. In ppCommandQueue, pass a pointer to the memory block that receives a pointer to the ID3D12CommandQueue interface for the created command queue.</para>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDesc">A pointer to a D3D12_COMMAND_QUEUE_DESC structure that describes the command queue.</param>
        /// <param name="ppCommandQueue">Pointer to command queue instance.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateCommandQueue<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_QUEUE_DESC pDesc, out T ppCommandQueue)
            where T : class
        {
            // The raw interface pointer starts out null, so the finally block can tell whether the
            // device ever handed one back.
            void* retVal_ppCommandQueue = default;
            try
            {
                // pDesc is an in-reference and may point into a movable object, so it is pinned
                // before its address is taken.
                fixed (Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_QUEUE_DESC* _pDesc = &pDesc)
                {
                    // The interface ID is taken from T, so T decides which interface the device is
                    // asked for. A T that names no interface makes GetIID fail before the device
                    // is called.
                    global::System.Guid iid_ppCommandQueue = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateCommandQueue(_pDesc, &iid_ppCommandQueue, out retVal_ppCommandQueue);
                    // The managed wrapper is produced from the raw pointer before the finally
                    // block drops the raw reference. Reversing that order would release the object
                    // before anything else held it.
                    ppCommandQueue = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppCommandQueue)!;
                }
            }
            finally
            {
                // The pointer is still null when the device call throws before writing it, and
                // then there is nothing to release. Otherwise the raw reference is released
                // whether or not the conversion succeeded, so this method never keeps a count of
                // its own.
                if (retVal_ppCommandQueue != null)
                {
                    // This drops only the reference handed out by the device. The object stays
                    // alive through whatever reference the wrapper from ConvertToManaged holds.
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppCommandQueue);
                }
            }
        }

        /// <summary>Creates a command allocator.</summary>
        /// <para>To create a command allocator;</para>
        /// <para>1. In <i>type</i>, pass the D3D command list type for the allocator. In <i>riid</i>, pass the GUID of the ID3D12CommandAllocator interface. To do this, use the __uuidof macro. </para>
        /// <para>2. In <i>ppCommandAllocator</i>, pass a pointer to the memory block that receives a pointer to the ID3D12CommandAllocator interface pointer for the allocator. </para>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="type">A <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_command_list_type">D3D12_COMMAND_LIST_TYPE</a>-typed value that specifies the type of command allocator to create.</param>
        /// <param name="ppCommandAllocator">Pointer to a command allocator.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateCommandAllocator<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_LIST_TYPE type, out T ppCommandAllocator)
            where T : class
        {
            // The same acquire, wrap, then release-in-finally sequence as CreateCommandQueue
            // applies to every creator method below.
            void* retVal_ppCommandAllocator = default;
            try
            {
                global::System.Guid iid_ppCommandAllocator = ComOrWinRTObjectMarshaller.GetIID<T>();
                // type is forwarded unchanged. The allocator's type must later match the type
                // given to CreateCommandList for lists built from it.
                @this.CreateCommandAllocator(type, &iid_ppCommandAllocator, out retVal_ppCommandAllocator);
                ppCommandAllocator = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppCommandAllocator)!;
            }
            finally
            {
                if (retVal_ppCommandAllocator != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppCommandAllocator);
                }
            }
        }

        /// <summary>Create  a graphics pipeline state object (PSO) that manages the stages that are set on the pipeline.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDesc">Type: <b><see cref="D3D12_GRAPHICS_PIPELINE_STATE_DESC" /></b> <para>A pointer to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_graphics_pipeline_state_desc">D3D12_GRAPHICS_PIPELINE_STATE_DESC</a> that describes the graphics pipeline state object (PSO) to create.</para></param>
        /// <param name="ppPipelineState">Type: <b>REFIID</b> <para>The GUID of the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pipelinestate">ID3D12PipelineState</a> interface to return.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateGraphicsPipelineState<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_GRAPHICS_PIPELINE_STATE_DESC pDesc, out T ppPipelineState)
            where T : class
        {
            void* retVal_ppPipelineState = default;
            try
            {
                global::System.Guid iid_ppPipelineState = ComOrWinRTObjectMarshaller.GetIID<T>();
                // pDesc goes through by reference without a fixed block here, so the shape of the
                // underlying call governs how the description is marshalled.
                @this.CreateGraphicsPipelineState(in pDesc, &iid_ppPipelineState, out retVal_ppPipelineState);
                ppPipelineState = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppPipelineState)!;
            }
            finally
            {
                if (retVal_ppPipelineState != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppPipelineState);
                }
            }
        }

        /// <summary>Creates a compute pipeline state object (PSO) that can be bound to the pipeline.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDesc">Type: <b><see cref="D3D12_COMPUTE_PIPELINE_STATE_DESC" /></b> <para>A reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_compute_pipeline_state_desc">D3D12_COMPUTE_PIPELINE_STATE_DESC</a> structure that contains the description of the compute state to create.</para></param>
        /// <param name="ppPipelineState">Type: <b>REFIID</b> <para>The GUID of the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pipelinestate">ID3D12PipelineState</a> interface to return.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateComputePipelineState<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_COMPUTE_PIPELINE_STATE_DESC pDesc, out T ppPipelineState)
            where T : class
        {
            void* retVal_ppPipelineState = default;
            try
            {
                global::System.Guid iid_ppPipelineState = ComOrWinRTObjectMarshaller.GetIID<T>();
                // The compute description is passed the same way as the graphics one above.
                @this.CreateComputePipelineState(in pDesc, &iid_ppPipelineState, out retVal_ppPipelineState);
                ppPipelineState = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppPipelineState)!;
            }
            finally
            {
                if (retVal_ppPipelineState != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppPipelineState);
                }
            }
        }

        /// <summary>Creates a command list.</summary>
        /// <para>To create a command list with a single method;</para>
        /// <para>1. In nodeMask, pass a 32-bit bitfield to determine which GPU nodes the command list will execute on. </para>
        /// <para>2. In <i>type</i>, pass the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_command_list_type">D3D12_COMMAND_LIST_TYPE</a>-typed value that specifies the kind of command list to create. </para>
        /// <para>3. In <i>pCommandAllocator</i>, pass the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12commandallocator">ID3D12CommandAllocator</a> for the created command list. </para>
        /// <para>4. In <i>pInitialState</i>, pass a pointer to the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pipelinestate">ID3D12PipelineState</a> that defines the initial pipeline state of the command list. See the following "Remarks" section for info about pInitialState as it relates to the command list type that is specified in <i>type</i>.</para>
        /// <para>5. In <i>riid</i>, pass the GUID of the command list interface that is specified in the <i>type</i> parameter. To do this, use the __uuidof macro. </para>
        /// <para>6. In <i>ppCommandList</i>, pass a pointer to the memory block that receives a pointer to the specified <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12commandlist">ID3D12CommandList</a> or <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12graphicscommandlist">ID3D12GraphicsCommandList</a> interface.</para> <para>When you create a command list, the runtime sets the command list in the closed state. To use the command list, you must first call Reset (Microsoft::WRL::ComPtr&lt;ID3D12CommandAllocator&gt;, ID3D12PipelineState). </para>
        /// <para>Command list objects inherit the visibility of the allocator objects from which they were constructed. For example, a command list that is associated with a DIRECT allocator is eligible for execution on a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12commandqueue">ID3D12CommandQueue</a> for type D3D12_COMMAND_LIST_TYPE_DIRECT. </para>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="nodeMask">For single GPU operation, set this to zero. If there are multiple GPU nodes, set a bit to identify the node (the device's physical adapter) for which the command list is to be created. </para>
        /// <para>These bits correspond to the values of <i>NodeMask</i> in <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_descriptor_heap_desc">D3D12_DESCRIPTOR_HEAP_DESC</a>, <b>NodeMasks</b> in <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_resource_barrier">D3D12_RESOURCE_BARRIER</a>, and <i>CreationNodeMask</i> and <i>VistibleNodeMask</i> in <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_heap_desc">D3D12_HEAP_DESC</a>.</param>
        /// <param name="type">A <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_command_list_type">D3D12_COMMAND_LIST_TYPE</a>-typed value that specifies the kind of command list to create.</param>
        /// <param name="pCommandAllocator">A pointer to the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12commandallocator">ID3D12CommandAllocator</a> object that the runtime associates the created command list with. The type of the command allocator must match type. This method also sets the initial pipeline state that is defined in pInitialState.</param>
        /// <param name="pInitialState">An optional pointer to an <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pipelinestate">ID3D12PipelineState</a> that defines the initial pipeline state of the command list.</param>
        /// <param name="ppCommandList">A pointer to a block of memory that receives a pointer to the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12commandlist">ID3D12CommandList</a> or <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12graphicscommandlist">ID3D12GraphicsCommandList</a> object for the created command list. The interface that you want to use is specified in the riid parameter.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateCommandList<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, uint nodeMask, Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_LIST_TYPE type, Windows.Win32.Graphics.Direct3D12.ID3D12CommandAllocator pCommandAllocator, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Direct3D12.ID3D12PipelineState pInitialState, out T ppCommandList)
            where T : class
        {
            void* retVal_ppCommandList = default;
            try
            {
                global::System.Guid iid_ppCommandList = ComOrWinRTObjectMarshaller.GetIID<T>();
                // pInitialState may be null, because it is marked Optional. pCommandAllocator is
                // required and must be of the same list type as type.
                @this.CreateCommandList(nodeMask, type, pCommandAllocator, pInitialState, &iid_ppCommandList, out retVal_ppCommandList);
                ppCommandList = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppCommandList)!;
            }
            finally
            {
                if (retVal_ppCommandList != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppCommandList);
                }
            }
        }

        /// <summary>Get feature-specific data from the driver.</summary>
        /// <para>To get feature-specific data, set the appropriate enumeration value, and also pass a pointer to a feature-specific structure and the size of that structure. These values are passed through the <i>Feature</i>, <i>pFeatureSupportData</i>, and <i>FeatureSupportDataSize</i> parameters. On return, the driver will populate the structure's members, which will indicate which features the current driver support. Not all member fields in the structure pointed to by pFeatureSupportData need to be filled if your app doesn't use those members. This accommodates situations where some capability checks are driver-dependent on specific hardware.</para>
        /// <para>For example, to check for multiple render targets independent blend support, set the first parameter to D3D12_FEATURE_D3D12_OPTIONS, and then pass the address of a D3D12_FEATURE_DATA_D3D12_OPTIONS structure and its size in the second and third parameters. On return, the driver sets D3D12_FEATURE_DATA_D3D12_OPTIONS fields to indicate support. In addition, if your app doesn't use any of the fields in the structure (such as if your app doesn't support resource heap tier 1 and doesn't use the ResourceHeapTier field), it doesn't need to be set.</para>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="Feature">An enumeration constant that represents the feature-specific data to query.</param>
        /// <param name="pFeatureSupportData">A pointer to a block of allocated memory that Direct3D fills with feature-specific data.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CheckFeatureSupport(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, Windows.Win32.Graphics.Direct3D12.D3D12_FEATURE Feature, global::System.Span<byte> pFeatureSupportData)
        {
            // The span's length is sent as the structure size. The span must therefore be exactly
            // the size of the feature structure that matches Feature, or the device rejects it. An
            // empty span sends a null pointer and a size of zero.
            fixed (byte* pPFeatureSupportData = &pFeatureSupportData.GetPinnableReference())
            {
                @this.CheckFeatureSupport(Feature, pPFeatureSupportData, (uint)pFeatureSupportData.Length);
            }
        }

        /// <summary>Creates a descriptor heap object.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDescriptorHeapDesc">Type: <b><see cref="D3D12_DESCRIPTOR_HEAP_DESC" /></b> <para>A reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_descriptor_heap_desc">D3D12_DESCRIPTOR_HEAP_DESC</a> structure describing the heap.</para></param>
        /// <param name="ppvHeap">Pointer to a descriptor heap.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateDescriptorHeap<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_HEAP_DESC pDescriptorHeapDesc, out T ppvHeap)
            where T : class
        {
            // The descriptor heap is created with the same pointer ownership as the other
            // creators: the raw reference is released in finally once it has been wrapped.
            void* retVal_ppvHeap = default;
            try
            {
                fixed (Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_HEAP_DESC* _pDescriptorHeapDesc = &pDescriptorHeapDesc)
                {
                    global::System.Guid iid_ppvHeap = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateDescriptorHeap(_pDescriptorHeapDesc, &iid_ppvHeap, out retVal_ppvHeap);
                    ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppvHeap)!;
                }
            }
            finally
            {
                if (retVal_ppvHeap != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppvHeap);
                }
            }
        }

        /// <summary>Creates a root signature layout.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="nodeMask">Type: <b>UINT</b> <para>For single-GPU operation, set this to zero. If there are multiple GPU nodes, set bits to identify the nodes (the device's physical adapters) to which the root signature is to apply. Each bit in the mask corresponds to a single node. Please refer to <a href="https://docs.microsoft.com/windows/desktop/direct3d12/multi-adapter-systems">Multi-Adapter Systems</a> for more details.</para></param>
        /// <param name="pBlobWithRootSignature">Type: <b>const void*</b> <para>A pointer to the source data for the serialized root signature.</para></param>
        /// <param name="blobLengthInBytes">Type: <b>SIZE_T</b> <para>The size in bytes of the serialized root signature.</para></param>
        /// <param name="ppvRootSignature">Type: <b>REFIID</b> <para>A pointer to memory block that receives a reference to the created root signature.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateRootSignature<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, uint nodeMask, void* pBlobWithRootSignature, nuint blobLengthInBytes, out T ppvRootSignature)
            where T : class
        {
            // The pointer to the serialized blob is not pinned by this method. The caller must
            // keep the memory it points to fixed and alive until the call returns.
            void* retVal_ppvRootSignature = default;
            try
            {
                global::System.Guid iid_ppvRootSignature = ComOrWinRTObjectMarshaller.GetIID<T>();
                // blobLengthInBytes must match the byte count of the blob at
                // pBlobWithRootSignature. Nothing here checks the two against each other.
                @this.CreateRootSignature(nodeMask, pBlobWithRootSignature, blobLengthInBytes, &iid_ppvRootSignature, out retVal_ppvRootSignature);
                ppvRootSignature = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppvRootSignature)!;
            }
            finally
            {
                if (retVal_ppvRootSignature != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppvRootSignature);
                }
            }
        }

        /// <summary>Creates a sampler object that encapsulates sampling information for a texture.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDesc">Type: <b><see cref="D3D12_SAMPLER_DESC" /></b> <para>A pointer to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_sampler_desc">D3D12_SAMPLER_DESC</a> structure that describes the sampler to create.</para></param>
        /// <param name="DestDescriptor">Type: <b>D3D12_CPU_DESCRIPTOR_HANDLE</b> <para>A reference to the D3D12_CPU_DESCRIPTOR_HANDLE that represents the handle into the descriptor heap for the sampler. </para></param>
        internal static void CreateSampler(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_SAMPLER_DESC pDesc, global::Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor)
        {
            // The sampler is written directly into the heap slot named by DestDescriptor. Nothing
            // is returned, and the slot's earlier contents are replaced.
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_SAMPLER_DESC* _pDesc = &pDesc)
            {
                @this.CreateSampler(_pDesc, DestDescriptor);
            }
        }

        /// <summary>Copies the CPU descriptor handles from a source descriptor range to a destination descriptor range.</summary>
        /// <para>CopyDescriptors is useful because it lets you create a compact CPU descriptor heap of frequently accessed descriptors, eliminating unused descriptors from the heap.</para>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDestDescriptorRangeStarts">An array of <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_cpu_descriptor_handle">D3D12_CPU_DESCRIPTOR_HANDLE</a> structures that represent the start handles for the destination descriptor ranges.</param>
        /// <param name="pDestDescriptorRangeSizes">An array of unsigned integers that represent the number of descriptors in each destination descriptor range. If this is empty, each range is assumed to hold one descriptor.</param>
        /// <param name="pSrcDescriptorRangeStarts">An array of D3D12_CPU_DESCRIPTOR_HANDLE structures that represent the starting handles for the source descriptor ranges.</param>
        /// <param name="pSrcDescriptorRangeSizes">An array of unsigned integers that represent the number of descriptors in each source descriptor range. If this is empty, each range is assumed to hold one descriptor.</param>
        /// <param name="DescriptorHeapsType">A <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_descriptor_heap_type">D3D12_DESCRIPTOR_HEAP_TYPE</a>-typed value that specifies the type of descriptor heaps that contain the descriptors from the following ranges: <ul> <li>Destination descriptor ranges (pDestDescriptorRangeStarts) </li> <li>Source descriptor ranges (pSrcDescriptorRangeStarts) </li> </ul></param>
        internal static void CopyDescriptors(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE> pDestDescriptorRangeStarts, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<uint> pDestDescriptorRangeSizes, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE> pSrcDescriptorRangeStarts, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<uint> pSrcDescriptorRangeSizes, global::Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapsType)
        {
            // All four spans are pinned before any length check runs, so every pointer exists when
            // the native call is made. Empty size spans become null pointers.
            fixed (uint* pPSrcDescriptorRangeSizes = &pSrcDescriptorRangeSizes.GetPinnableReference())
            {
                fixed (Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE* pPSrcDescriptorRangeStarts = &pSrcDescriptorRangeStarts.GetPinnableReference())
                {
                    fixed (uint* pPDestDescriptorRangeSizes = &pDestDescriptorRangeSizes.GetPinnableReference())
                    {
                        fixed (Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE* pPDestDescriptorRangeStarts = &pDestDescriptorRangeStarts.GetPinnableReference())
                        {
                            // The destination starts and sizes must have equal lengths unless one
                            // of them is empty. For example, 3 starts with 3 sizes passes, 3
                            // starts with no sizes passes, and 3 starts with 2 sizes throws.
                            if (!pDestDescriptorRangeStarts.IsEmpty && !pDestDescriptorRangeSizes.IsEmpty && pDestDescriptorRangeStarts.Length != pDestDescriptorRangeSizes.Length)
                            {
                                throw new global::System.ArgumentException();
                            }
                            // The same length rule applies to the source ranges.
                            if (!pSrcDescriptorRangeStarts.IsEmpty && !pSrcDescriptorRangeSizes.IsEmpty && pSrcDescriptorRangeStarts.Length != pSrcDescriptorRangeSizes.Length)
                            {
                                throw new global::System.ArgumentException();
                            }
                            // Each range count comes from the sizes span when it is non-empty, and
                            // otherwise from the starts span. With 4 destination starts and no
                            // destination sizes, the count is 4 and each range counts as one
                            // descriptor. The total number of descriptors across the destination
                            // ranges and across the source ranges has to agree for the copy to be
                            // valid.
                            @this.CopyDescriptors((uint)(pDestDescriptorRangeSizes.IsEmpty ? pDestDescriptorRangeStarts.Length : pDestDescriptorRangeSizes.Length), pPDestDescriptorRangeStarts, pPDestDescriptorRangeSizes, (uint)(pSrcDescriptorRangeSizes.IsEmpty ? pSrcDescriptorRangeStarts.Length : pSrcDescriptorRangeSizes.Length), pPSrcDescriptorRangeStarts, pPSrcDescriptorRangeSizes, DescriptorHeapsType);
                        }
                    }
                }
            }
        }

        /// <summary>Retrieves information about a resource allocation.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="visibleMask">For single-adapter operation, set this to zero; with multiple adapter nodes, a bit for each node that the resource is visible on.</param>
        /// <param name="pResourceDescs">Type: <b>const D3D12_RESOURCE_DESC*</b> <para>A reference to an array of <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_resource_desc">D3D12_RESOURCE_DESC</a> structures that represent the resource descriptions to query about.</para></param>
        internal static global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_ALLOCATION_INFO GetResourceAllocationInfo(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, uint visibleMask, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC> pResourceDescs)
        {
            // The descriptor span is pinned so that its first element's address stays stable for
            // the call. An empty span passes a null pointer.
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC* pPResourceDescs = &pResourceDescs.GetPinnableReference())
            {
                // The native call writes its result into this local and returns a pointer to it,
                // which is dereferenced to copy the value out. The local lives only for this
                // method, so the pointer must not be kept.
                Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_ALLOCATION_INFO __result_local_retVal = default;
                // visibleMask and then the span length as the description count, as the
                // underlying signature takes them.
                return *(@this.GetResourceAllocationInfo_StructReturn(&__result_local_retVal, visibleMask, (uint)pResourceDescs.Length, pPResourceDescs));
            }
        }

        /// <summary>Gets properties for the specified heap type.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="nodeMask">For single-node operation, set this to zero. If there are multiple nodes, set a bit to identify the node (one of the device's physical adapters) for which the heap properties to check are guaranteed to apply. Each bit in the mask corresponds to a single node. Only one bit must be set.</param>
        /// <param name="heapType">A member of the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_heap_type">D3D12_HEAP_TYPE</a>-typed enumeration for the heap type to get properties for. This cannot be <b>D3D12_HEAP_TYPE_CUSTOM</b>. </param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_PROPERTIES GetCustomHeapProperties(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, uint nodeMask, global::Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_TYPE heapType)
        {
            // Struct-return pattern: the result is written into this local, then copied out by
            // dereferencing the returned pointer.
            Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_PROPERTIES __result_local_retVal = default;
            // heapType must not be D3D12_HEAP_TYPE_CUSTOM. nodeMask has at most one bit set, or
            // zero on a single-node device.
            return *(@this.GetCustomHeapProperties_StructReturn(&__result_local_retVal, nodeMask, heapType));
        }

        /// <summary>Creates a heap that can be used with placed and reserved resources.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDesc">Type: <b><see cref="D3D12_HEAP_DESC" /></b> <para>A reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_heap_desc">D3D12_HEAP_DESC</a> structure that describes the heap to create.</para></param>
        /// <param name="ppvHeap">Pointer to heap instance.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateHeap<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_DESC pDesc, out T ppvHeap)
            where T : class
        {
            // The heap interface pointer follows the same release-in-finally ownership as the
            // other creators.
            void* retVal_ppvHeap = default;
            try
            {
                fixed (Windows.Win32.Graphics.Direct3D12.D3D12_HEAP_DESC* _pDesc = &pDesc)
                {
                    global::System.Guid iid_ppvHeap = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateHeap(_pDesc, &iid_ppvHeap, out retVal_ppvHeap);
                    ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppvHeap)!;
                }
            }
            finally
            {
                if (retVal_ppvHeap != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppvHeap);
                }
            }
        }

        /// <summary>Opens a handle for shared resources, shared heaps, and shared fences.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="NTHandle">Type: <b><a href="https://docs.microsoft.com/windows/desktop/WinProg/windows-data-types">HANDLE</a></b> <para>Shared HANDLE that identifies the resource. A successful call to ID3D12Device::CreateSharedHandle returns this HANDLE.</para></param>
        /// <param name="ppvObj">A reference to a buffer that receives a reference to ID3D12Resource object of the shared resource; or an pointer to ID3D12Heap object of the shared heap; or an pointer to a ID3D12Fence object of the shared fence. The type of resource referred to by NTHandle determines the interface that is returned in ppvObj.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void OpenSharedHandle<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, global::System.Runtime.InteropServices.SafeHandle NTHandle, out T ppvObj)
            where T : class
        {
            // The flag records whether DangerousAddRef succeeded, so that the finally block
            // releases only a reference it actually took.
            bool NTHandle_addRefd = false;
            void* retVal_ppvObj = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __NTHandle_local;
                // A null SafeHandle is rejected before any native call. The finally block then
                // sees the flag as false and a null pointer, so it does nothing.
                if (NTHandle is not null)
                {
                    // The added reference keeps the SafeHandle from closing the OS handle while
                    // the device is still using the raw value.
                    NTHandle.DangerousAddRef(ref NTHandle_addRefd);
                    __NTHandle_local = (global::Windows.Win32.Foundation.HANDLE)NTHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(NTHandle));
                }
                global::System.Guid iid_ppvObj = ComOrWinRTObjectMarshaller.GetIID<T>();
                // The interface requested through T must fit the kind of object the handle refers
                // to, such as a resource, heap or fence.
                @this.OpenSharedHandle(__NTHandle_local, &iid_ppvObj, out retVal_ppvObj);
                ppvObj = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppvObj)!;
            }
            finally
            {
                // The handle reference is released before the interface pointer. Both releases run
                // even when the device call or the conversion throws.
                if (NTHandle_addRefd)
                {
                    NTHandle.DangerousRelease();
                }
                if (retVal_ppvObj != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppvObj);
                }
            }
        }

        /// <summary>Opens a handle by name for shared resources, shared heaps, and shared fences.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="Name">A <b>NULL</b> terminated UNICODE string that identifies the resource. This string is created by first calling ID3D12Device::CreateSharedHandle and then passing a string value to the <i>Name</i> parameter. </param>
        /// <param name="Access">Access rights of the shared resource. See the "Remarks" section. </param>
        /// <param name="pNTHandle">A reference to a HANDLE that represents the shared resource.</param>
        internal static void OpenSharedHandleByName(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, string Name, uint Access, out Microsoft.Win32.SafeHandles.SafeFileHandle pNTHandle)
        {
            // A null Name pins to a null pointer. A non-null string arrives NUL-terminated.
            fixed (char* pName = Name)
            {
                // The SafeFileHandle is created before the call and owns whatever handle is later
                // stored in it, so the handle is closed when the SafeFileHandle is disposed or
                // finalized. If the call throws, pNTHandle still holds this empty handle.
                pNTHandle = new Microsoft.Win32.SafeHandles.SafeFileHandle(default, true);
                global::Windows.Win32.Foundation.HANDLE __pNTHandle_local;
                // The device writes the opened handle into a local first. It is not written
                // straight into the SafeHandle.
                @this.OpenSharedHandleByName((global::Windows.Win32.Foundation.PCWSTR)pName, Access, &__pNTHandle_local);
                // InitHandle moves the raw value into the already-constructed SafeHandle, which
                // then takes over ownership and closing.
                global::System.Runtime.InteropServices.Marshal.InitHandle(pNTHandle, (nint)__pNTHandle_local);
            }
        }

        /// <summary>Notifies the operating system that it can make the specified object resident (available for use by the GPU).</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="ppObjects">Type: <b><see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Pageable" />*</b> <para>A reference to an array of <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pageable">ID3D12Pageable</a> interface references to the objects to make resident, in any order.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void MakeResident(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, global::Windows.Win32.Graphics.Direct3D12.ID3D12Pageable[]? ppObjects)
        {
            // A null array sends a count of zero. The count always equals the array length, so the
            // two can never disagree.
            @this.MakeResident((uint)(ppObjects?.Length ?? 0), ppObjects);
        }

        /// <summary>Enables the operating system to decommit a specified state of the resource.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="ppObjects">Type: <b><see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Pageable" />*</b> <para>A reference to an array of <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pageable">ID3D12Pageable</a> interface references to the objects to evict, in any order.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void Evict(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, global::Windows.Win32.Graphics.Direct3D12.ID3D12Pageable[]? ppObjects) => @this.Evict((uint)(ppObjects?.Length ?? 0), ppObjects);

        /// <summary>Creates a fence object.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="InitialValue">The initial value for the fence.</param>
        /// <param name="Flags">A combination of <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_fence_flags">D3D12_FENCE_FLAGS</a>-typed values that are combined by using a bitwise OR operation. The resulting value specifies options for the fence.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateFence<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, ulong InitialValue, global::Windows.Win32.Graphics.Direct3D12.D3D12_FENCE_FLAGS Flags, out T ppFence)
            where T : class
        {
            // InitialValue is the fence's starting completed value. Later signals are compared
            // against it.
            void* retVal_ppFence = default;
            try
            {
                global::System.Guid iid_ppFence = ComOrWinRTObjectMarshaller.GetIID<T>();
                // Flags are forwarded unchanged. Shared fences need the matching sharing flag in
                // order to be opened elsewhere through OpenSharedHandle.
                @this.CreateFence(InitialValue, Flags, &iid_ppFence, out retVal_ppFence);
                ppFence = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppFence)!;
            }
            finally
            {
                if (retVal_ppFence != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppFence);
                }
            }
        }

        /// <summary>Gets footprint data in order to fill placed and committed resources with texture data.</summary>
        /// <para>An application calls GetCopyableFootprints to determine the resource footprint for placed and committed resources that will then be filled with texture data.</para>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pResourceDesc">A reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_resource_desc">D3D12_RESOURCE_DESC</a> structure that specifies the resource description.</param>
        /// <param name="FirstSubresource">The index of the first subresource in the placed resource that is related to the destination texture-resource data being copied. </param>
        /// <param name="BaseOffset">The offset, in bytes, from the beginning of the resource to the subresource of the resource.</param>
        /// <param name="pLayouts">A reference to the array of D3D12_PLACED_SUBRESOURCE_FOOTPRINT structures to fill with footprint data for the placed resource.</param>
        /// <param name="pNumRows">A reference to the array to fill with the number of rows of footprint data that will exist in the placed resource.</param>
        /// <param name="pRowSizeInBytes">A reference to the array to fill with the size, in bytes, of each row of footprint data.</param>
        /// <param name="pTotalBytes">A reference to a variable to fill with the total size, in bytes.  This is the minimum required size of the buffer where the footprint data will be written.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void GetCopyableFootprints(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC pResourceDesc, uint FirstSubresource, ulong BaseOffset, [global::System.Runtime.InteropServices.Optional] global::System.Span<global::Windows.Win32.Graphics.Direct3D12.D3D12_PLACED_SUBRESOURCE_FOOTPRINT> pLayouts, [global::System.Runtime.InteropServices.Optional] global::System.Span<uint> pNumRows, [global::System.Runtime.InteropServices.Optional] global::System.Span<ulong> pRowSizeInBytes, out ulong pTotalBytes)
        {
            // pTotalBytes is an out parameter, so it is pinned in order to give the device a
            // stable address for the total size.
            fixed (ulong* pPTotalBytes = &pTotalBytes)
            {
                fixed (ulong* pPRowSizeInBytes = &pRowSizeInBytes.GetPinnableReference())
                {
                    fixed (uint* pPNumRows = &pNumRows.GetPinnableReference())
                    {
                        fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_PLACED_SUBRESOURCE_FOOTPRINT* pPLayouts = &pLayouts.GetPinnableReference())
                        {
                            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC* _pResourceDesc = &pResourceDesc)
                            {
                                // Layouts and row counts must have the same length when both are
                                // given. An empty span is treated as "not requested".
                                if (!pLayouts.IsEmpty && !pNumRows.IsEmpty && pLayouts.Length != pNumRows.Length)
                                {
                                    throw new global::System.ArgumentException();
                                }
                                // Layouts and row sizes follow the same rule. For example, layouts
                                // of 2 with row sizes of 3 throws.
                                if (!pLayouts.IsEmpty && !pRowSizeInBytes.IsEmpty && pLayouts.Length != pRowSizeInBytes.Length)
                                {
                                    throw new global::System.ArgumentException();
                                }
                                if (!pNumRows.IsEmpty && !pRowSizeInBytes.IsEmpty && pNumRows.Length != pRowSizeInBytes.Length)
                                {
                                    throw new global::System.ArgumentException();
                                }
                                // The subresource count comes from the first non-empty span in the
                                // order row sizes, row counts, layouts. For example, layouts of 6,
                                // row counts empty and row sizes empty gives 6. Empty spans are
                                // sent as null pointers, so the device skips filling them.
                                @this.GetCopyableFootprints(_pResourceDesc, FirstSubresource, (uint)(pRowSizeInBytes.IsEmpty ? pNumRows.IsEmpty ? pLayouts.Length : pNumRows.Length : pRowSizeInBytes.Length), BaseOffset, pPLayouts, pPNumRows, pPRowSizeInBytes, pPTotalBytes);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Gets footprint data in order to fill placed and committed resources with texture data, without returning the total size.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pResourceDesc">The description of the resource that will be copied from or copied into.</param>
        /// <param name="FirstSubresource">The index of the first subresource being copied.</param>
        /// <param name="BaseOffset">The offset in bytes from the base of the buffer where the subresource data will be copied from or copied into.</param>
        /// <param name="pLayouts">An array of length <span class="parameter">NumSubresources</span>, where each element is a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_placed_subresource_footprint">D3D12_PLACED_SUBRESOURCE_FOOTPRINT</a> structure describing the layout of the subresource within the hypothetical buffer.</param>
        /// <param name="pNumRows">An array of length <span class="parameter">NumSubresources</span>, where each element stores the number of logical rows of pixels that are to be copied per depth slice of the specified subresource.</param>
        /// <param name="pRowSizeInBytes">An array of length <span class="parameter">NumSubresources</span>, where each element stores the size in bytes of each pixel row being copied.</param>
        internal static void GetCopyableFootprints(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC pResourceDesc, uint FirstSubresource, ulong BaseOffset, [global::System.Runtime.InteropServices.Optional] global::System.Span<global::Windows.Win32.Graphics.Direct3D12.D3D12_PLACED_SUBRESOURCE_FOOTPRINT> pLayouts, [global::System.Runtime.InteropServices.Optional] global::System.Span<uint> pNumRows, [global::System.Runtime.InteropServices.Optional] global::System.Span<ulong> pRowSizeInBytes)
        {
            // Same as the overload above, except that the total byte count is not requested.
            fixed (ulong* pPRowSizeInBytes = &pRowSizeInBytes.GetPinnableReference())
            {
                fixed (uint* pPNumRows = &pNumRows.GetPinnableReference())
                {
                    fixed (global::Windows.Win32.Graphics.Direct3D12.D3D12_PLACED_SUBRESOURCE_FOOTPRINT* pPLayouts = &pLayouts.GetPinnableReference())
                    {
                        fixed (Windows.Win32.Graphics.Direct3D12.D3D12_RESOURCE_DESC* _pResourceDesc = &pResourceDesc)
                        {
                            // The length rules are the same as in the overload that returns
                            // pTotalBytes.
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
                            // A null total-size pointer tells the device not to write the total.
                            @this.GetCopyableFootprints(_pResourceDesc, FirstSubresource, (uint)(pRowSizeInBytes.IsEmpty ? pNumRows.IsEmpty ? pLayouts.Length : pNumRows.Length : pRowSizeInBytes.Length), BaseOffset, pPLayouts, pPNumRows, pPRowSizeInBytes, null);
                        }
                    }
                }
            }
        }

        /// <summary>Creates an query heap.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDesc">A reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_query_heap_desc">D3D12_QUERY_HEAP_DESC</a> structure that describes the type of queries that the heap will contain.</param>
        /// <param name="ppvHeap">Type: <b>REFIID</b> <para>The GUID of the query heap interface.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateQueryHeap<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_QUERY_HEAP_DESC pDesc, out T ppvHeap)
            where T : class
        {
            // The query heap is created with the same ownership pattern as the other creators.
            void* retVal_ppvHeap = default;
            try
            {
                fixed (Windows.Win32.Graphics.Direct3D12.D3D12_QUERY_HEAP_DESC* _pDesc = &pDesc)
                {
                    global::System.Guid iid_ppvHeap = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateQueryHeap(_pDesc, &iid_ppvHeap, out retVal_ppvHeap);
                    ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppvHeap)!;
                }
            }
            finally
            {
                if (retVal_ppvHeap != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppvHeap);
                }
            }
        }

        /// <summary>Creates an indirect command signature.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDesc">Type: <b><see cref="D3D12_COMMAND_SIGNATURE_DESC" /></b> <para>A reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_command_signature_desc">D3D12_COMMAND_SIGNATURE_DESC</a> structure that describes the command signature.</para></param>
        /// <param name="pRootSignature">Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12rootsignature">ID3D12RootSignature</a>*</b> <para>A pointer to the command signature's <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12rootsignature">ID3D12RootSignature</a>.</para></param>
        /// <param name="ppvCommandSignature">Type: <b>REFIID</b> <para>The GUID of the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12commandsignature">ID3D12CommandSignature</a> to return.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreateCommandSignature<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_SIGNATURE_DESC pDesc, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Direct3D12.ID3D12RootSignature pRootSignature, out T ppvCommandSignature)
            where T : class
        {
            // The command signature follows the same ownership pattern. pRootSignature may be
            // null, because it is marked Optional.
            void* retVal_ppvCommandSignature = default;
            try
            {
                fixed (Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_SIGNATURE_DESC* _pDesc = &pDesc)
                {
                    global::System.Guid iid_ppvCommandSignature = ComOrWinRTObjectMarshaller.GetIID<T>();
                    // Whether a root signature is needed depends on what pDesc contains, and that
                    // is checked by the device, not here.
                    @this.CreateCommandSignature(_pDesc, pRootSignature, &iid_ppvCommandSignature, out retVal_ppvCommandSignature);
                    ppvCommandSignature = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppvCommandSignature)!;
                }
            }
            finally
            {
                if (retVal_ppvCommandSignature != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppvCommandSignature);
                }
            }
        }

        /// <summary>Gets the tiling for a resource.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pTiledResource">Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12resource">ID3D12Resource</a>*</b> <para>A pointer to the reserved resource for which to query tiling information.</para></param>
        /// <param name="pNumTilesForEntireResource">Type: <b>UINT*</b> <para>Reference to the number of tiles in the resource.</para></param>
        /// <param name="pPackedMipDesc">Type: <b>D3D12_PACKED_MIP_INFO*</b> <para>Reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_packed_mip_info">D3D12_PACKED_MIP_INFO</a> structure for the resource that describes the description of packed mipmaps for the reserved resource.</para></param>
        /// <param name="pStandardTileShapeForNonPackedMips">Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_tile_shape">D3D12_TILE_SHAPE</a>*</b> <para>Reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_tile_shape">D3D12_TILE_SHAPE</a> structure for the resource and contains the description of the tile shape for standard sized tiles outside of the packed mipmaps. </para><para>If the reserved resource has no mipmaps outside of the packed mipmaps then regardless of the value of pStandardTileShapeForNonPackedMips, this method sets each member of <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_tile_shape">D3D12_TILE_SHAPE</a> to 0.</para></param>
        /// <param name="pNumSubresourceTilings">Type: <b>UINT*</b> <para>Reference to the number of subresource tilings; the number of elements provided in the array that pSubresourceTilingsForNonPackedMips points to. The total number of tilings available is D3D12_PACKED_MIP_INFO structure's <i>NumStandardMips</i> member. The minimum of of  *pNumSubresourceTilings and the total number of tilings available determines the result of this method as seen in the Remarks section.</para></param>
        /// <param name="FirstSubresourceTilingToGet">Type: <b>UINT</b> <para>The index of the first <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_subresource_tiling">D3D12_SUBRESOURCE_TILING</a> structure to get in the array that pSubresourceTilingsForNonPackedMips points to. If this parameter is D3D12_PACKED_MIP_INFO structure's <i>NumStandardMips</i> member, the first description to be fetched is the first non-packed mipmap level's description.</para></param>
        /// <param name="pSubresourceTilingsForNonPackedMips">Type: <b>D3D12_SUBRESOURCE_TILING*</b> <para>Reference to an array of D3D12_SUBRESOURCE_TILING structures for the resource and describes the subresource tilings for non-packed mipmap levels. </para></param>
        internal static void GetResourceTiling(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, Windows.Win32.Graphics.Direct3D12.ID3D12Resource pTiledResource, out uint pNumTilesForEntireResource, out global::Windows.Win32.Graphics.Direct3D12.D3D12_PACKED_MIP_INFO pPackedMipDesc, out global::Windows.Win32.Graphics.Direct3D12.D3D12_TILE_SHAPE pStandardTileShapeForNonPackedMips, ref uint pNumSubresourceTilings, uint FirstSubresourceTilingToGet, global::System.Span<global::Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING> pSubresourceTilingsForNonPackedMips)
        {
            // All out and ref arguments are pinned, so the device writes straight into the
            // caller's variables.
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING* pPSubresourceTilingsForNonPackedMips = &pSubresourceTilingsForNonPackedMips.GetPinnableReference())
            {
                // pNumSubresourceTilings is ref. On input it holds the capacity of the tiling
                // array, so it must not exceed that span's length. On output it holds the number
                // of tilings written.
                fixed (uint* pPNumSubresourceTilings = &pNumSubresourceTilings)
                {
                    fixed (Windows.Win32.Graphics.Direct3D12.D3D12_TILE_SHAPE* pPStandardTileShapeForNonPackedMips = &pStandardTileShapeForNonPackedMips)
                    {
                        fixed (Windows.Win32.Graphics.Direct3D12.D3D12_PACKED_MIP_INFO* pPPackedMipDesc = &pPackedMipDesc)
                        {
                            fixed (uint* pPNumTilesForEntireResource = &pNumTilesForEntireResource)
                            {
                                // A tiling span that is empty passes a null array. In that case
                                // pNumSubresourceTilings should be zero on input.
                                @this.GetResourceTiling(pTiledResource, pPNumTilesForEntireResource, pPPackedMipDesc, pPStandardTileShapeForNonPackedMips, pPNumSubresourceTilings, FirstSubresourceTilingToGet, pPSubresourceTilingsForNonPackedMips);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Gets the tiling for a resource.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pTiledResource">Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12resource">ID3D12Resource</a>*</b> <para>A pointer to the reserved resource for which to query tiling information.</para></param>
        /// <param name="FirstSubresourceTilingToGet">Type: <b>UINT</b> <para>The index of the first <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_subresource_tiling">D3D12_SUBRESOURCE_TILING</a> structure to get in the array that pSubresourceTilingsForNonPackedMips points to. If this parameter is D3D12_PACKED_MIP_INFO structure's <i>NumStandardMips</i> member, the first description to be fetched is the first non-packed mipmap level's description.</para></param>
        /// <param name="pSubresourceTilingsForNonPackedMips">Type: <b>D3D12_SUBRESOURCE_TILING*</b> <para>Reference to an array of D3D12_SUBRESOURCE_TILING structures for the resource and describes the subresource tilings for non-packed mipmap levels. </para></param>
        internal static void GetResourceTiling(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, Windows.Win32.Graphics.Direct3D12.ID3D12Resource pTiledResource, uint FirstSubresourceTilingToGet, global::System.Span<global::Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING> pSubresourceTilingsForNonPackedMips)
        {
            // This overload asks only for tilings. The tile count, packed-mip info and tile shape
            // are not requested.
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_SUBRESOURCE_TILING* pPSubresourceTilingsForNonPackedMips = &pSubresourceTilingsForNonPackedMips.GetPinnableReference())
            {
                // The count pointer is passed as null here, so the span's length is never given to
                // the device and the call does not state how many tilings it wants.
                @this.GetResourceTiling(pTiledResource, null, null, null, null, FirstSubresourceTilingToGet, pPSubresourceTilingsForNonPackedMips);
            }
        }

        /// <summary>Gets the locally unique identifier of the adapter for the device.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.LUID GetAdapterLuid(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this)
        {
            // The LUID is returned by struct return into this local and copied out by
            // dereferencing.
            global::Windows.Win32.Foundation.LUID __result_local_retVal = default;
            return *(@this.GetAdapterLuid_StructReturn(&__result_local_retVal));
        }

        /// <summary>Creates a pipeline library object, which can then be used to store and retrieve individual PSOs.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pLibraryBlob">Type: <b>const void*</b> <para>Pointer to an initial blob of data, as either <b>NULL</b> if there is none, or previous output from <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nf-d3d12-id3d12pipelinelibrary-serialize">ID3D12PipelineLibrary::Serialize</a>.  The library makes a copy of blob contents during this call so that <b>NULL</b> or dynamic blob memory could be passed without concern when library creation finishes.</para></param>
        /// <param name="BlobLength">Type: <b>SIZE_T</b> <para>Length of <i>pLibraryBlob</i>.  If <i>pLibraryBlob</i> is <b>NULL</b>, this must be zero.</para></param>
        /// <param name="ppPipelineLibrary">Type: <b>REFIID</b> <para>Address of a pointer to an <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pipelinelibrary">ID3D12PipelineLibrary</a> interface object to be returned on success via this parameter, or <b>NULL</b> on failure.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreatePipelineLibrary<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, void* pLibraryBlob, nuint BlobLength, out T ppPipelineLibrary)
            where T : class
        {
            // pLibraryBlob may be null only when BlobLength is zero. The blob is not pinned here,
            // but it is copied during the call, so it need stay valid only until the call returns.
            void* retVal_ppPipelineLibrary = default;
            try
            {
                global::System.Guid iid_ppPipelineLibrary = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreatePipelineLibrary(pLibraryBlob, BlobLength, &iid_ppPipelineLibrary, out retVal_ppPipelineLibrary);
                ppPipelineLibrary = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppPipelineLibrary)!;
            }
            finally
            {
                if (retVal_ppPipelineLibrary != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppPipelineLibrary);
                }
            }
        }

        /// <summary>Specifies the events to raise when each fence reaches its target value.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="ppFences">Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/d3d12fence/nn-d3d12fence-id3d12fence">ID3D12Fence</a>**</b> <para>A reference to an array of <a href="https://docs.microsoft.com/windows/desktop/api/d3d12fence/nn-d3d12fence-id3d12fence">ID3D12Fence</a> interface references to a collection of fence objects.</para></param>
        /// <param name="pFenceValues">Type: <b>const UINT64*</b> <para>Reference to an array of target values to wait on for each fence object in the collection.</para></param>
        /// <param name="Flags">Specify a member of the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_multiple_fence_wait_flags">D3D12_MULTIPLE_FENCE_WAIT_FLAGS</a> enumeration to indicate whether to wait for any fences in the collection to reach their target value, or whether to wait for all fences in the collection to reach their target value.</param>
        /// <param name="hEvent">Type: <b><a href="https://docs.microsoft.com/windows/desktop/WinProg/windows-data-types">HANDLE</a></b> <para>Event <a href="https://docs.microsoft.com/windows/desktop/WinProg/windows-data-types">HANDLE</a> to receive the event notification.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void SetEventOnMultipleFenceCompletion(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, global::Windows.Win32.Graphics.Direct3D12.ID3D12Fence[]? ppFences, ulong[]? pFenceValues, global::Windows.Win32.Graphics.Direct3D12.D3D12_MULTIPLE_FENCE_WAIT_FLAGS Flags, global::System.Runtime.InteropServices.SafeHandle hEvent)
        {
            // The flag ensures that DangerousRelease pairs only with an add-ref that actually
            // happened.
            bool hEvent_addRefd = false;
            try
            {
                // Lengths are compared only when both arrays are supplied. With one array null,
                // the count is taken from the other array.
                if (ppFences is not null && pFenceValues is not null)
                {
                    // The null-coalescing here never changes the result, because both arrays are
                    // already known to be non-null. The comparison is simply a Length test.
                    if ((ppFences?.Length ?? 0) != (pFenceValues?.Length ?? 0))
                    {
                        throw new global::System.ArgumentException();
                    }
                }
                global::Windows.Win32.Foundation.HANDLE __hEvent_local;
                // A null event handle throws before the device call, and with the flag still false
                // the finally block does nothing.
                if (hEvent is not null)
                {
                    // The added reference keeps the event handle open until the device has
                    // registered it.
                    hEvent.DangerousAddRef(ref hEvent_addRefd);
                    __hEvent_local = (global::Windows.Win32.Foundation.HANDLE)hEvent.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hEvent));
                }
                // The count is the length of pFenceValues when it is non-null, and otherwise the
                // length of ppFences, or zero. For example, 3 fences with 3 values gives 3, and 3
                // fences with null values gives 3.
                @this.SetEventOnMultipleFenceCompletion(ppFences, pFenceValues, (uint)(pFenceValues is null ? ppFences?.Length ?? 0 : pFenceValues?.Length ?? 0), Flags, __hEvent_local);
            }
            finally
            {
                // The handle reference is released whether the device call succeeded or threw.
                if (hEvent_addRefd)
                {
                    hEvent.DangerousRelease();
                }
            }
        }

        /// <summary>Sets the residency priority for one or more resource objects.</summary>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="ppObjects">Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pageable">ID3D12Pageable</a>**</b> <para>A reference to an array of interface references to objects that implement <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pageable">ID3D12Pageable</a> for which to update residency priorities. </para></param>
        /// <param name="pPriorities">Type: <b>const <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_residency_priority">D3D12_RESIDENCY_PRIORITY</a>*</b> <para>Array of values from the <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ne-d3d12-d3d12_residency_priority">D3D12_RESIDENCY_PRIORITY</a> enumeration that indicates the priority for each object in <i>ppObjects</i>.</para></param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void SetResidencyPriority(this global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, global::Windows.Win32.Graphics.Direct3D12.ID3D12Pageable[]? ppObjects, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct3D12.D3D12_RESIDENCY_PRIORITY> pPriorities)
        {
            // An empty priority span pins to a null pointer.
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_RESIDENCY_PRIORITY* pPPriorities = &pPriorities.GetPinnableReference())
            {
                // Lengths are checked only when both the objects and the priorities are present.
                // For example, 2 objects with 3 priorities throws.
                if (ppObjects is not null && !pPriorities.IsEmpty)
                {
                    if ((ppObjects?.Length ?? 0) != pPriorities.Length)
                    {
                        throw new global::System.ArgumentException();
                    }
                }
                // The count comes from the priorities span when it is non-empty, and otherwise
                // from the object array, or zero when the array is null.
                @this.SetResidencyPriority((uint)(pPriorities.IsEmpty ? ppObjects?.Length ?? 0 : pPriorities.Length), ppObjects, pPPriorities);
            }
        }

        /// <summary>Creates a pipeline state object from a stream of pipeline state subobjects.</summary>
        /// <para><b>NOTES:</b> ID3D12Device2::CreatePipelineState is the equivalent of ID3D12Device::CreateGraphicsPipelineState and ID3D12Device::CreateComputePipelineState, except that it takes a D3D12_PIPELINE_STATE_STREAM_DESC that describes the pipeline instead of pointers to older API pipeline description structures.</para>
        /// <param name="this">The <see cref="global::Windows.Win32.Graphics.Direct3D12.ID3D12Device2" /> instance this method extends.</param>
        /// <param name="pDesc">A reference to a <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/ns-d3d12-d3d12_pipeline_state_stream_desc">D3D12_PIPELINE_STATE_STREAM_DESC</a> structure that describes the pipeline state stream desc.</param>
        /// <param name="ppPipelineState">Pointer of <a href="https://docs.microsoft.com/windows/desktop/api/d3d12/nn-d3d12-id3d12pipelinestate">ID3D12PipelineState</a> interface that is filled with information about the newly created pipeline state object in the pipeline state stream.</param>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void CreatePipelineState<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)]T>(this Windows.Win32.Graphics.Direct3D12.ID3D12Device2 @this, in global::Windows.Win32.Graphics.Direct3D12.D3D12_PIPELINE_STATE_STREAM_DESC pDesc, out T ppPipelineState)
            where T : class
        {
            // The stream-described pipeline state follows the same ownership pattern as the other
            // creators.
            void* retVal_ppPipelineState = default;
            try
            {
                // The stream description is pinned, but the subobject stream it points to is not.
                // That memory must stay valid for the whole call.
                fixed (Windows.Win32.Graphics.Direct3D12.D3D12_PIPELINE_STATE_STREAM_DESC* _pDesc = &pDesc)
                {
                    global::System.Guid iid_ppPipelineState = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreatePipelineState(_pDesc, &iid_ppPipelineState, out retVal_ppPipelineState);
                    ppPipelineState = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)retVal_ppPipelineState)!;
                }
            }
            finally
            {
                if (retVal_ppPipelineState != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)retVal_ppPipelineState);
                }
            }
        }
    }
}
