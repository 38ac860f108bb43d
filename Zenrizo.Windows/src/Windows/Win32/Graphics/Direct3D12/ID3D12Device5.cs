/*
 * Declares COM interop views of three Direct3D 12 interfaces (the device, the objects a device
 * creates, and the fence) so that managed code can call native objects through their vtables. Each
 * interface is marked ComImport with its interface ID and an IUnknown base. The runtime builds
 * such an interface's slot layout only from the members it declares, so every inherited method is
 * declared again with new, in base-first order, to keep slot positions in line with the native
 * table. Methods without PreserveSig have a failing HRESULT turned into an exception. PreserveSig
 * methods hand back the native return value unchanged.
 */
namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Device interface with the meta-command, state-object and raytracing calls added on top of
/// ID3D12Device4. The SupportedOSPlatform attribute makes the platform analyzer flag calls that are
/// not guarded for that Windows build. Its methods must stay in exactly this order: moving, adding
/// or dropping one shifts every later slot, and calls then land on the wrong native function.
/// </summary>
[global::System.Runtime.InteropServices.ComImport]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
[global::System.Runtime.InteropServices.Guid("8B4F173B-2FEA-4B80-8F58-4307191AB95D")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows10.0.17763")]
internal interface ID3D12Device5 : ID3D12Device4
{
    /// <summary>
    /// Size-query pattern: when pData is null the call only writes the stored size into pDataSize,
    /// and a second call with a buffer of that many bytes fetches the data.
    /// </summary>
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    /// <summary>
    /// PreserveSig is needed here because the native method returns the count itself, not an
    /// HRESULT; without it the count would be read as a status code.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new uint GetNodeCount();

    /// <summary>
    /// The create methods share one shape. The caller passes the interface ID it wants, and the out
    /// parameter receives a raw COM pointer that carries a reference the caller must eventually
    /// release or wrap.
    /// </summary>
    new unsafe void CreateCommandQueue(D3D12_COMMAND_QUEUE_DESC* pDesc, global::System.Guid* riid, out void* ppCommandQueue);

    new unsafe void CreateCommandAllocator(D3D12_COMMAND_LIST_TYPE type, global::System.Guid* riid, out void* ppCommandAllocator);

    new unsafe void CreateGraphicsPipelineState(in D3D12_GRAPHICS_PIPELINE_STATE_DESC pDesc, global::System.Guid* riid, out void* ppPipelineState);

    new unsafe void CreateComputePipelineState(in D3D12_COMPUTE_PIPELINE_STATE_DESC pDesc, global::System.Guid* riid, out void* ppPipelineState);

    new unsafe void CreateCommandList(uint nodeMask, D3D12_COMMAND_LIST_TYPE type, ID3D12CommandAllocator pCommandAllocator, [global::System.Runtime.InteropServices.Optional] ID3D12PipelineState pInitialState, global::System.Guid* riid, out void* ppCommandList);

    /// <summary>
    /// The buffer layout depends on Feature. FeatureSupportDataSize must equal the size of the
    /// structure that belongs to that feature, or the call fails and the failure surfaces as an
    /// exception.
    /// </summary>
    new unsafe void CheckFeatureSupport(D3D12_FEATURE Feature, void* pFeatureSupportData, uint FeatureSupportDataSize);

    new unsafe void CreateDescriptorHeap(D3D12_DESCRIPTOR_HEAP_DESC* pDescriptorHeapDesc, global::System.Guid* riid, out void* ppvHeap);

    /// <summary>
    /// Returns the byte stride between neighbouring descriptors of one heap type. A handle for slot
    /// i is the heap start plus i times this value; for example, a start of 1000 with a stride of
    /// 32 gives slot 3 at 1096.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new uint GetDescriptorHandleIncrementSize(D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapType);

    /// <summary>
    /// Takes an already serialized root signature as a pointer plus a byte length, not a
    /// description structure.
    /// </summary>
    new unsafe void CreateRootSignature(uint nodeMask, void* pBlobWithRootSignature, nuint blobLengthInBytes, global::System.Guid* riid, out void* ppvRootSignature);

    /// <summary>
    /// These view and sampler creators return void natively, so they have no HRESULT to check.
    /// PreserveSig stops the marshaler from reading a meaningless register as a status and
    /// throwing.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateConstantBufferView([global::System.Runtime.InteropServices.Optional] D3D12_CONSTANT_BUFFER_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateShaderResourceView([global::System.Runtime.InteropServices.Optional] ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] D3D12_SHADER_RESOURCE_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateUnorderedAccessView([global::System.Runtime.InteropServices.Optional] ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] ID3D12Resource pCounterResource, [global::System.Runtime.InteropServices.Optional] D3D12_UNORDERED_ACCESS_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateRenderTargetView([global::System.Runtime.InteropServices.Optional] ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] D3D12_RENDER_TARGET_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateDepthStencilView([global::System.Runtime.InteropServices.Optional] ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] D3D12_DEPTH_STENCIL_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateSampler(D3D12_SAMPLER_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    /// <summary>
    /// Both sides are arrays of range starts with optional matching size arrays. The two sides may
    /// split the same total number of descriptors into different range counts.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CopyDescriptors(uint NumDestDescriptorRanges, D3D12_CPU_DESCRIPTOR_HANDLE* pDestDescriptorRangeStarts, [global::System.Runtime.InteropServices.Optional] uint* pDestDescriptorRangeSizes, uint NumSrcDescriptorRanges, D3D12_CPU_DESCRIPTOR_HANDLE* pSrcDescriptorRangeStarts, [global::System.Runtime.InteropServices.Optional] uint* pSrcDescriptorRangeSizes, D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapsType);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new void CopyDescriptorsSimple(uint NumDescriptors, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptorRangeStart, D3D12_CPU_DESCRIPTOR_HANDLE SrcDescriptorRangeStart, D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapsType);

    /// <summary>
    /// A native method that returns a structure by value takes a hidden pointer to caller-owned
    /// storage. This declaration makes that pointer explicit as __retVal, and the pointer returned
    /// refers to the filled storage.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe D3D12_RESOURCE_ALLOCATION_INFO* GetResourceAllocationInfo_StructReturn(D3D12_RESOURCE_ALLOCATION_INFO* __retVal, uint visibleMask, uint numResourceDescs, D3D12_RESOURCE_DESC* pResourceDescs);

    /// <summary>
    /// Uses the same hidden-return-buffer convention as GetResourceAllocationInfo_StructReturn:
    /// pass storage in __retVal and read the result through the returned pointer.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe D3D12_HEAP_PROPERTIES* GetCustomHeapProperties_StructReturn(D3D12_HEAP_PROPERTIES* __retVal, uint nodeMask, D3D12_HEAP_TYPE heapType);

    new unsafe void CreateCommittedResource(D3D12_HEAP_PROPERTIES* pHeapProperties, D3D12_HEAP_FLAGS HeapFlags, D3D12_RESOURCE_DESC* pDesc, D3D12_RESOURCE_STATES InitialResourceState, [global::System.Runtime.InteropServices.Optional] D3D12_CLEAR_VALUE* pOptimizedClearValue, global::System.Guid* riidResource, [global::System.Runtime.InteropServices.Optional] out void* ppvResource);

    new unsafe void CreateHeap(D3D12_HEAP_DESC* pDesc, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvHeap);

    new unsafe void CreatePlacedResource(ID3D12Heap pHeap, ulong HeapOffset, D3D12_RESOURCE_DESC* pDesc, D3D12_RESOURCE_STATES InitialState, [global::System.Runtime.InteropServices.Optional] D3D12_CLEAR_VALUE* pOptimizedClearValue, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvResource);

    new unsafe void CreateReservedResource(D3D12_RESOURCE_DESC* pDesc, D3D12_RESOURCE_STATES InitialState, [global::System.Runtime.InteropServices.Optional] D3D12_CLEAR_VALUE* pOptimizedClearValue, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvResource);

    new unsafe void CreateSharedHandle(ID3D12DeviceChild pObject, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Security.SECURITY_ATTRIBUTES* pAttributes, uint Access, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Foundation.PCWSTR Name, Windows.Win32.Foundation.HANDLE* pHandle);

    new unsafe void OpenSharedHandle(Windows.Win32.Foundation.HANDLE NTHandle, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvObj);

    new unsafe void OpenSharedHandleByName(Windows.Win32.Foundation.PCWSTR Name, uint Access, Windows.Win32.Foundation.HANDLE* pNTHandle);

    /// <summary>
    /// SizeParamIndex 0 tells the marshaler to take the array length from NumObjects. That value
    /// should match ppObjects.Length, so the native side reads the same number of entries the
    /// managed array holds.
    /// </summary>
    new void MakeResident(uint NumObjects, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] ID3D12Pageable[] ppObjects);

    new void Evict(uint NumObjects, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] ID3D12Pageable[] ppObjects);

    new unsafe void CreateFence(ulong InitialValue, D3D12_FENCE_FLAGS Flags, global::System.Guid* riid, out void* ppFence);

    /// <summary>
    /// The native method returns the removal reason as an HRESULT. Without PreserveSig, a failing
    /// reason is thrown as an exception and a healthy device simply returns.
    /// </summary>
    new void GetDeviceRemovedReason();

    /// <summary>
    /// All outputs are optional raw pointers. Each non-null array must have room for
    /// NumSubresources entries, because nothing here marshals or checks their lengths.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void GetCopyableFootprints(D3D12_RESOURCE_DESC* pResourceDesc, uint FirstSubresource, uint NumSubresources, ulong BaseOffset, [global::System.Runtime.InteropServices.Optional] D3D12_PLACED_SUBRESOURCE_FOOTPRINT* pLayouts, [global::System.Runtime.InteropServices.Optional] uint* pNumRows, [global::System.Runtime.InteropServices.Optional] ulong* pRowSizeInBytes, [global::System.Runtime.InteropServices.Optional] ulong* pTotalBytes);

    new unsafe void CreateQueryHeap(D3D12_QUERY_HEAP_DESC* pDesc, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvHeap);

    new void SetStablePowerState(Windows.Win32.Foundation.BOOL Enable);

    new unsafe void CreateCommandSignature(D3D12_COMMAND_SIGNATURE_DESC* pDesc, [global::System.Runtime.InteropServices.Optional] ID3D12RootSignature pRootSignature, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvCommandSignature);

    /// <summary>
    /// pNumSubresourceTilings is read and written by the native side. The tiling array it limits is
    /// a raw pointer, so the caller sizes it.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void GetResourceTiling(ID3D12Resource pTiledResource, [global::System.Runtime.InteropServices.Optional] uint* pNumTilesForEntireResource, [global::System.Runtime.InteropServices.Optional] D3D12_PACKED_MIP_INFO* pPackedMipDesc, [global::System.Runtime.InteropServices.Optional] D3D12_TILE_SHAPE* pStandardTileShapeForNonPackedMips, [global::System.Runtime.InteropServices.Optional] uint* pNumSubresourceTilings, uint FirstSubresourceTilingToGet, D3D12_SUBRESOURCE_TILING* pSubresourceTilingsForNonPackedMips);

    /// <summary>
    /// Uses the hidden return buffer for the adapter LUID, the same way as the other _StructReturn
    /// methods.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe Windows.Win32.Foundation.LUID* GetAdapterLuid_StructReturn(Windows.Win32.Foundation.LUID* __retVal);

    new unsafe void CreatePipelineLibrary(void* pLibraryBlob, nuint BlobLength, global::System.Guid* riid, out void* ppPipelineLibrary);

    /// <summary>
    /// Both arrays take their length from NumFences (SizeParamIndex 2), so the fence and value
    /// arrays must be the same length, with one value per fence. The event is set when the fences
    /// complete as selected by Flags.
    /// </summary>
    new void SetEventOnMultipleFenceCompletion([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 2)] ID3D12Fence[] ppFences, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 2)] ulong[] pFenceValues, uint NumFences, D3D12_MULTIPLE_FENCE_WAIT_FLAGS Flags, Windows.Win32.Foundation.HANDLE hEvent);

    /// <summary>
    /// ppObjects is marshaled with NumObjects as its length, but pPriorities is a bare pointer and
    /// must point at NumObjects priorities supplied by the caller.
    /// </summary>
    new unsafe void SetResidencyPriority(uint NumObjects, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] ID3D12Pageable[] ppObjects, D3D12_RESIDENCY_PRIORITY* pPriorities);

    new unsafe void CreatePipelineState(D3D12_PIPELINE_STATE_STREAM_DESC* pDesc, global::System.Guid* riid, out void* ppPipelineState);

    new unsafe void OpenExistingHeapFromAddress(void* pAddress, global::System.Guid* riid, out void* ppvHeap);

    new unsafe void OpenExistingHeapFromFileMapping(Windows.Win32.Foundation.HANDLE hFileMapping, global::System.Guid* riid, out void* ppvHeap);

    /// <summary>
    /// SizeParamIndex 1 ties the array length to NumObjects. When residency completes, the given
    /// fence is signalled with FenceValueToSignal, so callers can wait on that value instead of
    /// blocking in this call.
    /// </summary>
    new void EnqueueMakeResident(D3D12_RESIDENCY_FLAGS Flags, uint NumObjects, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 1)] ID3D12Pageable[] ppObjects, ID3D12Fence pFenceToSignal, ulong FenceValueToSignal);

    new unsafe void CreateCommandList1(uint nodeMask, D3D12_COMMAND_LIST_TYPE type, D3D12_COMMAND_LIST_FLAGS flags, global::System.Guid* riid, out void* ppCommandList);

    new unsafe void CreateProtectedResourceSession(D3D12_PROTECTED_RESOURCE_SESSION_DESC* pDesc, global::System.Guid* riid, out void* ppSession);

    new unsafe void CreateCommittedResource1(D3D12_HEAP_PROPERTIES* pHeapProperties, D3D12_HEAP_FLAGS HeapFlags, D3D12_RESOURCE_DESC* pDesc, D3D12_RESOURCE_STATES InitialResourceState, [global::System.Runtime.InteropServices.Optional] D3D12_CLEAR_VALUE* pOptimizedClearValue, [global::System.Runtime.InteropServices.Optional] ID3D12ProtectedResourceSession pProtectedSession, global::System.Guid* riidResource, [global::System.Runtime.InteropServices.Optional] out void* ppvResource);

    new unsafe void CreateHeap1(D3D12_HEAP_DESC* pDesc, [global::System.Runtime.InteropServices.Optional] ID3D12ProtectedResourceSession pProtectedSession, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvHeap);

    new unsafe void CreateReservedResource1(D3D12_RESOURCE_DESC* pDesc, D3D12_RESOURCE_STATES InitialState, [global::System.Runtime.InteropServices.Optional] D3D12_CLEAR_VALUE* pOptimizedClearValue, [global::System.Runtime.InteropServices.Optional] ID3D12ProtectedResourceSession pProtectedSession, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvResource);

    /// <summary>
    /// Last slot inherited from the base chain. The members after it are new to this interface and
    /// are declared without new.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe D3D12_RESOURCE_ALLOCATION_INFO* GetResourceAllocationInfo1_StructReturn(D3D12_RESOURCE_ALLOCATION_INFO* __retVal, uint visibleMask, uint numResourceDescs, D3D12_RESOURCE_DESC* pResourceDescs, [global::System.Runtime.InteropServices.Optional] D3D12_RESOURCE_ALLOCATION_INFO1* pResourceAllocationInfo1);

    /// <summary>
    /// Creates a tracker tied to the given owner, returning the interface chosen by riid.
    /// </summary>
    unsafe void CreateLifetimeTracker(ID3D12LifetimeOwner pOwner, global::System.Guid* riid, out void* ppvTracker);

    /// <summary>
    /// Native void method used to force the device into the removed state. PreserveSig keeps the
    /// marshaler from treating the missing return value as an HRESULT.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void RemoveDevice();

    /// <summary>
    /// Two-call enumeration: pass a null pDescs to receive the count, then call again with an array
    /// of that many descriptors. The count is read and written through the ref.
    /// </summary>
    unsafe void EnumerateMetaCommands(ref uint pNumMetaCommands, [global::System.Runtime.InteropServices.Optional] D3D12_META_COMMAND_DESC* pDescs);

    /// <summary>
    /// Uses the same count-then-fill pattern as EnumerateMetaCommands, for the parameters of one
    /// command and stage. The optional total-size output lets the caller size the parameter
    /// structure.
    /// </summary>
    unsafe void EnumerateMetaCommandParameters(global::System.Guid* CommandId, D3D12_META_COMMAND_PARAMETER_STAGE Stage, [global::System.Runtime.InteropServices.Optional] uint* pTotalStructureSizeInBytes, ref uint pParameterCount, [global::System.Runtime.InteropServices.Optional] D3D12_META_COMMAND_PARAMETER_DESC* pParameterDescs);

    unsafe void CreateMetaCommand(global::System.Guid* CommandId, uint NodeMask, [global::System.Runtime.InteropServices.Optional] void* pCreationParametersData, nuint CreationParametersDataSizeInBytes, global::System.Guid* riid, out void* ppMetaCommand);

    unsafe void CreateStateObject(D3D12_STATE_OBJECT_DESC* pDesc, global::System.Guid* riid, out void* ppStateObject);

    /// <summary>
    /// Fills pInfo with the sizes needed to build an acceleration structure from pDesc. The native
    /// method returns void, hence PreserveSig.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void GetRaytracingAccelerationStructurePrebuildInfo(D3D12_BUILD_RAYTRACING_ACCELERATION_STRUCTURE_INPUTS* pDesc, D3D12_RAYTRACING_ACCELERATION_STRUCTURE_PREBUILD_INFO* pInfo);

    /// <summary>
    /// Returns the status enum directly rather than an HRESULT, so PreserveSig is required for the
    /// value to arrive intact.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe D3D12_DRIVER_MATCHING_IDENTIFIER_STATUS CheckDriverMatchingIdentifier(D3D12_SERIALIZED_DATA_TYPE SerializedDataType, D3D12_SERIALIZED_DATA_DRIVER_MATCHING_IDENTIFIER* pIdentifierToCheck);
}

/// <summary>
/// Base for objects created by a device. It redeclares the ID3D12Object methods first so GetDevice
/// sits in the next native slot.
/// </summary>
[global::System.Runtime.InteropServices.ComImport]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
[global::System.Runtime.InteropServices.Guid("905DB94B-A00C-4140-9DF5-2B64CA9EA357")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12DeviceChild : ID3D12Object
{
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    /// <summary>
    /// Returns the device that created this object, as the interface named by riid.
    /// </summary>
    unsafe void GetDevice(global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvDevice);
}

/// <summary>
/// Fence interface whose methods follow ID3D12Pageable's. The In and Out attributes here only state
/// marshaling direction and do not change slot order.
/// </summary>
[global::System.Runtime.InteropServices.ComImport]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
[global::System.Runtime.InteropServices.Guid("0A753DCF-C4D8-4B91-ADF6-BE5A60D95A76")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12Fence : ID3D12Pageable
{
    new unsafe void GetPrivateData(
        [global::System.Runtime.InteropServices.In] global::System.Guid* guid,
        [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Out] ref uint pDataSize,
        [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.Out] void* pData);

    new unsafe void SetPrivateData(
        [global::System.Runtime.InteropServices.In] global::System.Guid* guid,
        [global::System.Runtime.InteropServices.In] uint DataSize,
        [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.In] void* pData);

    new unsafe void SetPrivateDataInterface(
        [global::System.Runtime.InteropServices.In] global::System.Guid* guid,
        [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown), global::System.Diagnostics.CodeAnalysis.MaybeNull] object pData);

    new void SetName(
        [global::System.Runtime.InteropServices.In] Windows.Win32.Foundation.PCWSTR Name);

    new unsafe void GetDevice(
        [global::System.Runtime.InteropServices.In] global::System.Guid* riid,
        [global::System.Diagnostics.CodeAnalysis.MaybeNull, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.Out] out void* ppvDevice);

    /// <summary>
    /// Reads the fence's current value directly, with no HRESULT. Work tagged with a value at or
    /// below this value has been signalled.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    ulong GetCompletedValue();

    /// <summary>
    /// Asks the fence to set hEvent once its completed value reaches Value. Failure is thrown as an
    /// exception because PreserveSig is absent.
    /// </summary>
    void SetEventOnCompletion(
        [global::System.Runtime.InteropServices.In] ulong Value,
        [global::System.Runtime.InteropServices.In] Windows.Win32.Foundation.HANDLE hEvent);

    /// <summary>
    /// Sets the fence to Value from the CPU side, which wakes waiters registered for that value or
    /// a lower one.
    /// </summary>
    void Signal(
        [global::System.Runtime.InteropServices.In] ulong Value);
}
