/*
 * Adds pipeline creation from a stream of subobjects to the device interface. The body repeats the
 * object, device and first-extension members with new, in native order, so that
 * CreatePipelineState lands in the slot after SetResidencyPriority; the runtime builds the vtable
 * only from members declared here. Code holding an earlier device interface reaches this one by
 * casting the runtime wrapper, which queries for the Guid above and throws InvalidCastException
 * when the device does not support it.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("30BAA41E-B15B-475C-A0BB-1AF5C5B64328")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12Device2 : ID3D12Device1
{
    /// <summary>
    /// pData may be null to ask only for the size, and pDataSize then comes back holding the byte
    /// count stored under guid.
    /// </summary>
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    /// <summary>
    /// Name points to a null-terminated UTF-16 string with no length field. It must stay valid for
    /// the whole call.
    /// </summary>
    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    /// <summary>
    /// PreserveSig must stay on this member. Without it the runtime would expect an HRESULT return
    /// plus a hidden output pointer, a signature the native method does not have.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new uint GetNodeCount();

    new unsafe void CreateCommandQueue(D3D12_COMMAND_QUEUE_DESC* pDesc, global::System.Guid* riid, out void* ppCommandQueue);

    new unsafe void CreateCommandAllocator(D3D12_COMMAND_LIST_TYPE type, global::System.Guid* riid, out void* ppCommandAllocator);

    new unsafe void CreateGraphicsPipelineState(in D3D12_GRAPHICS_PIPELINE_STATE_DESC pDesc, global::System.Guid* riid, out void* ppPipelineState);

    new unsafe void CreateComputePipelineState(in D3D12_COMPUTE_PIPELINE_STATE_DESC pDesc, global::System.Guid* riid, out void* ppPipelineState);

    new unsafe void CreateCommandList(uint nodeMask, D3D12_COMMAND_LIST_TYPE type, ID3D12CommandAllocator pCommandAllocator, [global::System.Runtime.InteropServices.Optional] ID3D12PipelineState pInitialState, global::System.Guid* riid, out void* ppCommandList);

    /// <summary>
    /// Feature chooses the struct behind pFeatureSupportData, which for some features carries
    /// inputs as well as results. FeatureSupportDataSize must equal that struct's size in bytes.
    /// </summary>
    new unsafe void CheckFeatureSupport(D3D12_FEATURE Feature, void* pFeatureSupportData, uint FeatureSupportDataSize);

    new unsafe void CreateDescriptorHeap(D3D12_DESCRIPTOR_HEAP_DESC* pDescriptorHeapDesc, global::System.Guid* riid, out void* ppvHeap);

    /// <summary>
    /// Descriptor handles are byte addresses, so slot i of a heap is the start plus i times this
    /// value. With a stride of 8, slot 12 is 96 bytes in.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new uint GetDescriptorHandleIncrementSize(D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapType);

    new unsafe void CreateRootSignature(uint nodeMask, void* pBlobWithRootSignature, nuint blobLengthInBytes, global::System.Guid* riid, out void* ppvRootSignature);

    /// <summary>
    /// Writes a constant buffer view into DestDescriptor. There is no resource argument because the
    /// description itself locates the buffer, and pDesc is marked Optional.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateConstantBufferView([global::System.Runtime.InteropServices.Optional] D3D12_CONSTANT_BUFFER_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateShaderResourceView([global::System.Runtime.InteropServices.Optional] ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] D3D12_SHADER_RESOURCE_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    /// <summary>
    /// pCounterResource may be null when the view uses no counter. pResource and pDesc are optional
    /// as well.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateUnorderedAccessView([global::System.Runtime.InteropServices.Optional] ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] ID3D12Resource pCounterResource, [global::System.Runtime.InteropServices.Optional] D3D12_UNORDERED_ACCESS_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateRenderTargetView([global::System.Runtime.InteropServices.Optional] ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] D3D12_RENDER_TARGET_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateDepthStencilView([global::System.Runtime.InteropServices.Optional] ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] D3D12_DEPTH_STENCIL_VIEW_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CreateSampler(D3D12_SAMPLER_DESC* pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor);

    /// <summary>
    /// When both size arrays are given, their sums must match. Destination sizes {2, 2} with source
    /// sizes {4} move four descriptors, split across two destination runs.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void CopyDescriptors(uint NumDestDescriptorRanges, D3D12_CPU_DESCRIPTOR_HANDLE* pDestDescriptorRangeStarts, [global::System.Runtime.InteropServices.Optional] uint* pDestDescriptorRangeSizes, uint NumSrcDescriptorRanges, D3D12_CPU_DESCRIPTOR_HANDLE* pSrcDescriptorRangeStarts, [global::System.Runtime.InteropServices.Optional] uint* pSrcDescriptorRangeSizes, D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapsType);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new void CopyDescriptorsSimple(uint NumDescriptors, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptorRangeStart, D3D12_CPU_DESCRIPTOR_HANDLE SrcDescriptorRangeStart, D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapsType);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe D3D12_RESOURCE_ALLOCATION_INFO* GetResourceAllocationInfo_StructReturn(D3D12_RESOURCE_ALLOCATION_INFO* __retVal, uint visibleMask, uint numResourceDescs, D3D12_RESOURCE_DESC* pResourceDescs);

    /// <summary>
    /// nodeMask and heapType choose which properties to report. The result is written to __retVal
    /// and that same pointer is returned, so it can be read through either.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe D3D12_HEAP_PROPERTIES* GetCustomHeapProperties_StructReturn(D3D12_HEAP_PROPERTIES* __retVal, uint nodeMask, D3D12_HEAP_TYPE heapType);

    new unsafe void CreateCommittedResource(D3D12_HEAP_PROPERTIES* pHeapProperties, D3D12_HEAP_FLAGS HeapFlags, D3D12_RESOURCE_DESC* pDesc, D3D12_RESOURCE_STATES InitialResourceState, [global::System.Runtime.InteropServices.Optional] D3D12_CLEAR_VALUE* pOptimizedClearValue, global::System.Guid* riidResource, [global::System.Runtime.InteropServices.Optional] out void* ppvResource);

    new unsafe void CreateHeap(D3D12_HEAP_DESC* pDesc, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvHeap);

    new unsafe void CreatePlacedResource(ID3D12Heap pHeap, ulong HeapOffset, D3D12_RESOURCE_DESC* pDesc, D3D12_RESOURCE_STATES InitialState, [global::System.Runtime.InteropServices.Optional] D3D12_CLEAR_VALUE* pOptimizedClearValue, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvResource);

    new unsafe void CreateReservedResource(D3D12_RESOURCE_DESC* pDesc, D3D12_RESOURCE_STATES InitialState, [global::System.Runtime.InteropServices.Optional] D3D12_CLEAR_VALUE* pOptimizedClearValue, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvResource);

    /// <summary>
    /// pAttributes and Name may be null. A non-null Name lets the handle be reopened through
    /// OpenSharedHandleByName with an Access value.
    /// </summary>
    new unsafe void CreateSharedHandle(ID3D12DeviceChild pObject, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Security.SECURITY_ATTRIBUTES* pAttributes, uint Access, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Foundation.PCWSTR Name, Windows.Win32.Foundation.HANDLE* pHandle);

    new unsafe void OpenSharedHandle(Windows.Win32.Foundation.HANDLE NTHandle, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvObj);

    new unsafe void OpenSharedHandleByName(Windows.Win32.Foundation.PCWSTR Name, uint Access, Windows.Win32.Foundation.HANDLE* pNTHandle);

    new void MakeResident(uint NumObjects, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] ID3D12Pageable[] ppObjects);

    new void Evict(uint NumObjects, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] ID3D12Pageable[] ppObjects);

    new unsafe void CreateFence(ulong InitialValue, D3D12_FENCE_FLAGS Flags, global::System.Guid* riid, out void* ppFence);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new Windows.Win32.Foundation.HRESULT GetDeviceRemovedReason();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void GetCopyableFootprints(D3D12_RESOURCE_DESC* pResourceDesc, uint FirstSubresource, uint NumSubresources, ulong BaseOffset, [global::System.Runtime.InteropServices.Optional] D3D12_PLACED_SUBRESOURCE_FOOTPRINT* pLayouts, [global::System.Runtime.InteropServices.Optional] uint* pNumRows, [global::System.Runtime.InteropServices.Optional] ulong* pRowSizeInBytes, [global::System.Runtime.InteropServices.Optional] ulong* pTotalBytes);

    new unsafe void CreateQueryHeap(D3D12_QUERY_HEAP_DESC* pDesc, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvHeap);

    new void SetStablePowerState(Windows.Win32.Foundation.BOOL Enable);

    new unsafe void CreateCommandSignature(D3D12_COMMAND_SIGNATURE_DESC* pDesc, [global::System.Runtime.InteropServices.Optional] ID3D12RootSignature pRootSignature, global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvCommandSignature);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe void GetResourceTiling(ID3D12Resource pTiledResource, [global::System.Runtime.InteropServices.Optional] uint* pNumTilesForEntireResource, [global::System.Runtime.InteropServices.Optional] D3D12_PACKED_MIP_INFO* pPackedMipDesc, [global::System.Runtime.InteropServices.Optional] D3D12_TILE_SHAPE* pStandardTileShapeForNonPackedMips, [global::System.Runtime.InteropServices.Optional] uint* pNumSubresourceTilings, uint FirstSubresourceTilingToGet, D3D12_SUBRESOURCE_TILING* pSubresourceTilingsForNonPackedMips);

    /// <summary>
    /// Fills a LUID that identifies the adapter behind this device. It can be compared with LUIDs
    /// from other adapter queries to match the same hardware.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new unsafe Windows.Win32.Foundation.LUID* GetAdapterLuid_StructReturn(Windows.Win32.Foundation.LUID* __retVal);

    new unsafe void CreatePipelineLibrary(void* pLibraryBlob, nuint BlobLength, global::System.Guid* riid, out void* ppPipelineLibrary);

    /// <summary>
    /// hEvent is a Win32 event handle the caller owns and waits on. It must stay open until it is
    /// signalled.
    /// </summary>
    new void SetEventOnMultipleFenceCompletion([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 2)] ID3D12Fence[] ppFences, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 2)] ulong[] pFenceValues, uint NumFences, D3D12_MULTIPLE_FENCE_WAIT_FLAGS Flags, Windows.Win32.Foundation.HANDLE hEvent);

    /// <summary>
    /// Priorities line up with ppObjects by index, so both need NumObjects elements.
    /// </summary>
    new unsafe void SetResidencyPriority(uint NumObjects, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] ID3D12Pageable[] ppObjects, D3D12_RESIDENCY_PRIORITY* pPriorities);

    /// <summary>
    /// pDesc holds a byte size and a pointer to a packed stream of subobjects, each a type tag
    /// followed by its data. Parts absent from the stream take defaults, which lets one call build
    /// pipelines that the fixed graphics and compute descriptions cannot express. This is the only
    /// member this interface adds, so it must remain the final slot.
    /// </summary>
    unsafe void CreatePipelineState(D3D12_PIPELINE_STATE_STREAM_DESC* pDesc, global::System.Guid* riid, out void* ppPipelineState);
}
