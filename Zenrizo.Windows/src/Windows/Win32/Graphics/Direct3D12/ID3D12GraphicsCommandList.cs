/*
 * Declares how managed code calls a Direct3D 12 graphics command list, the object that records GPU
 * commands between Reset and Close. Inserting or reordering a member points later calls at the
 * wrong native function. Among the recording methods only Close and Reset go through the runtime's
 * HRESULT check and can throw. Raw pointer arguments are passed through unmarshaled, so the memory
 * they point to must stay fixed and alive during each call. Array and interface arguments are
 * marshaled by the runtime.
 */
namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Records copy, compute and draw work. Every inherited slot is redeclared with "new" in native
/// order, because a ComImport interface gets no slots from its bases.
/// </summary>
[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("5B160D0F-AC1B-4185-8BA8-B3AE42A5A455")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12GraphicsCommandList : ID3D12CommandList
{
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    /// <summary>
    /// Returns the device that created this list as the interface named by riid, with a reference
    /// the caller must release.
    /// </summary>
    new unsafe void GetDevice(global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvDevice);

    /// <summary>
    /// Through a reference of this interface type, GetType() binds to this slot and returns the
    /// command list type rather than a System.Type.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new D3D12_COMMAND_LIST_TYPE GetType();

    /// <summary>
    /// Ends recording; the list can then be executed or Reset. Recording errors surface here.
    /// </summary>
    void Close();

    /// <summary>
    /// Reopens a closed list so it records into pAllocator's memory; pInitialState may be null. A
    /// failure HRESULT surfaces as an exception.
    /// </summary>
    void Reset(ID3D12CommandAllocator pAllocator, [global::System.Runtime.InteropServices.Optional] ID3D12PipelineState pInitialState);

    /// <summary>
    /// Resets the recorded pipeline state to defaults, optionally applying pPipelineState.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ClearState([global::System.Runtime.InteropServices.Optional] ID3D12PipelineState pPipelineState);

    /// <summary>
    /// Draws InstanceCount copies of VertexCountPerInstance vertices, so 3 and 4 give four
    /// triangles and 12 vertices in total.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void DrawInstanced(uint VertexCountPerInstance, uint InstanceCount, uint StartVertexLocation, uint StartInstanceLocation);

    /// <summary>
    /// BaseVertexLocation is signed and is added to each fetched index before the vertex is read,
    /// so index 5 with a base of -2 reads vertex 3.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void DrawIndexedInstanced(uint IndexCountPerInstance, uint InstanceCount, uint StartIndexLocation, int BaseVertexLocation, uint StartInstanceLocation);

    /// <summary>
    /// The recording methods return void natively, hence PreserveSig; invalid arguments are reported
    /// by Close or the debug layer, not here.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void Dispatch(uint ThreadGroupCountX, uint ThreadGroupCountY, uint ThreadGroupCountZ);

    /// <summary>
    /// Copies NumBytes from SrcOffset to DstOffset, so 256 bytes copied to offset 512 fill
    /// destination bytes 512 to 767.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void CopyBufferRegion(ID3D12Resource pDstBuffer, ulong DstOffset, ID3D12Resource pSrcBuffer, ulong SrcOffset, ulong NumBytes);

    /// <summary>
    /// Both locations are passed by reference as the native pointers expect. A null pSrcBox copies
    /// the whole source subresource to (DstX, DstY, DstZ).
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void CopyTextureRegion(in D3D12_TEXTURE_COPY_LOCATION pDst, uint DstX, uint DstY, uint DstZ, in D3D12_TEXTURE_COPY_LOCATION pSrc, [global::System.Runtime.InteropServices.Optional] D3D12_BOX* pSrcBox);

    /// <summary>
    /// Copies an entire resource, so the two resources must be compatible in size and layout.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void CopyResource(ID3D12Resource pDstResource, ID3D12Resource pSrcResource);

    /// <summary>
    /// Flags choose the copy direction between the tiled region and the linear buffer at
    /// BufferStartOffsetInBytes.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void CopyTiles(ID3D12Resource pTiledResource, D3D12_TILED_RESOURCE_COORDINATE* pTileRegionStartCoordinate, D3D12_TILE_REGION_SIZE* pTileRegionSize, ID3D12Resource pBuffer, ulong BufferStartOffsetInBytes, D3D12_TILE_COPY_FLAGS Flags);

    /// <summary>
    /// Collapses a multisampled source subresource into a single-sample destination, interpreting
    /// both as Format.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ResolveSubresource(ID3D12Resource pDstResource, uint DstSubresource, ID3D12Resource pSrcResource, uint SrcSubresource, Windows.Win32.Graphics.Dxgi.Common.DXGI_FORMAT Format);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void IASetPrimitiveTopology(Windows.Win32.Graphics.Direct3D.D3D_PRIMITIVE_TOPOLOGY PrimitiveTopology);

    /// <summary>
    /// Reads NumViewports structs from pViewports, so the buffer must be pinned and hold at least
    /// that many.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void RSSetViewports(uint NumViewports, D3D12_VIEWPORT* pViewports);

    /// <summary>
    /// Reads NumRects rectangles from pRects, following the same rule as the viewports.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void RSSetScissorRects(uint NumRects, Windows.Win32.Foundation.RECT* pRects);

    /// <summary>
    /// BlendFactor points to four floats, from red to alpha.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void OMSetBlendFactor([global::System.Runtime.InteropServices.Optional] float* BlendFactor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void OMSetStencilRef(uint StencilRef);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetPipelineState(ID3D12PipelineState pPipelineState);

    /// <summary>
    /// SizeParamIndex = 0: NumBarriers entries of pBarriers are passed, so it must not exceed the array length.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ResourceBarrier(uint NumBarriers, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] D3D12_RESOURCE_BARRIER[] pBarriers);

    /// <summary>
    /// The bundle is marshaled as an interface pointer, and it must be a closed bundle-type list.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ExecuteBundle(ID3D12GraphicsCommandList pCommandList);

    /// <summary>
    /// Descriptor tables set later refer into these heaps, so this call must come before setting
    /// tables that point into them.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetDescriptorHeaps(uint NumDescriptorHeaps, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] ID3D12DescriptorHeap[] ppDescriptorHeaps);

    /// <summary>
    /// Compute and graphics keep separate root signatures and root arguments, and each Set*Root*
    /// method below affects only its own side.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetComputeRootSignature([global::System.Runtime.InteropServices.Optional] ID3D12RootSignature pRootSignature);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetGraphicsRootSignature([global::System.Runtime.InteropServices.Optional] ID3D12RootSignature pRootSignature);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetComputeRootDescriptorTable(uint RootParameterIndex, D3D12_GPU_DESCRIPTOR_HANDLE BaseDescriptor);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetGraphicsRootDescriptorTable(uint RootParameterIndex, D3D12_GPU_DESCRIPTOR_HANDLE BaseDescriptor);

    /// <summary>
    /// Writes one 32-bit value at DestOffsetIn32BitValues within the constants of root parameter
    /// RootParameterIndex.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetComputeRoot32BitConstant(uint RootParameterIndex, uint SrcData, uint DestOffsetIn32BitValues);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetGraphicsRoot32BitConstant(uint RootParameterIndex, uint SrcData, uint DestOffsetIn32BitValues);

    /// <summary>
    /// Copies Num32BitValuesToSet values from pSrcData starting at DestOffsetIn32BitValues, so 4
    /// values at offset 2 fill slots 2 through 5.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void SetComputeRoot32BitConstants(uint RootParameterIndex, uint Num32BitValuesToSet, void* pSrcData, uint DestOffsetIn32BitValues);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void SetGraphicsRoot32BitConstants(uint RootParameterIndex, uint Num32BitValuesToSet, void* pSrcData, uint DestOffsetIn32BitValues);

    /// <summary>
    /// BufferLocation is a GPU virtual address, not a CPU pointer or an offset.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetComputeRootConstantBufferView(uint RootParameterIndex, ulong BufferLocation);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetGraphicsRootConstantBufferView(uint RootParameterIndex, ulong BufferLocation);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetComputeRootShaderResourceView(uint RootParameterIndex, ulong BufferLocation);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetGraphicsRootShaderResourceView(uint RootParameterIndex, ulong BufferLocation);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetComputeRootUnorderedAccessView(uint RootParameterIndex, ulong BufferLocation);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetGraphicsRootUnorderedAccessView(uint RootParameterIndex, ulong BufferLocation);

    /// <summary>
    /// A null pView unbinds the index buffer.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void IASetIndexBuffer([global::System.Runtime.InteropServices.Optional] D3D12_INDEX_BUFFER_VIEW* pView);

    /// <summary>
    /// Binds NumViews views to consecutive slots from StartSlot, so a start of 1 with 2 views fills
    /// slots 1 and 2.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void IASetVertexBuffers(uint StartSlot, uint NumViews, [global::System.Runtime.InteropServices.Optional] D3D12_VERTEX_BUFFER_VIEW* pViews);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void SOSetTargets(uint StartSlot, uint NumViews, [global::System.Runtime.InteropServices.Optional] D3D12_STREAM_OUTPUT_BUFFER_VIEW* pViews);

    /// <summary>
    /// When RTsSingleHandleToDescriptorRange is true, pRenderTargetDescriptors is one handle and
    /// the targets are that many consecutive descriptors from it. When it is false, the pointer is
    /// an array of NumRenderTargetDescriptors handles.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void OMSetRenderTargets(uint NumRenderTargetDescriptors, [global::System.Runtime.InteropServices.Optional] D3D12_CPU_DESCRIPTOR_HANDLE* pRenderTargetDescriptors, Windows.Win32.Foundation.BOOL RTsSingleHandleToDescriptorRange, [global::System.Runtime.InteropServices.Optional] D3D12_CPU_DESCRIPTOR_HANDLE* pDepthStencilDescriptor);

    /// <summary>
    /// ClearFlags picks depth, stencil or both; with NumRects 0 the whole view is cleared.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void ClearDepthStencilView(D3D12_CPU_DESCRIPTOR_HANDLE DepthStencilView, D3D12_CLEAR_FLAGS ClearFlags, float Depth, byte Stencil, uint NumRects, Windows.Win32.Foundation.RECT* pRects);

    /// <summary>
    /// ColorRGBA points to four floats; with NumRects 0 and a null pRects the whole view is
    /// cleared.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void ClearRenderTargetView(D3D12_CPU_DESCRIPTOR_HANDLE RenderTargetView, float* ColorRGBA, uint NumRects, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Foundation.RECT* pRects);

    /// <summary>
    /// The same view is needed twice: as a GPU handle in the currently set shader-visible heap and
    /// as a CPU handle. Values points to four components.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void ClearUnorderedAccessViewUint(D3D12_GPU_DESCRIPTOR_HANDLE ViewGPUHandleInCurrentHeap, D3D12_CPU_DESCRIPTOR_HANDLE ViewCPUHandle, ID3D12Resource pResource, uint* Values, uint NumRects, Windows.Win32.Foundation.RECT* pRects);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void ClearUnorderedAccessViewFloat(D3D12_GPU_DESCRIPTOR_HANDLE ViewGPUHandleInCurrentHeap, D3D12_CPU_DESCRIPTOR_HANDLE ViewCPUHandle, ID3D12Resource pResource, float* Values, uint NumRects, Windows.Win32.Foundation.RECT* pRects);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void DiscardResource(ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] D3D12_DISCARD_REGION* pRegion);

    /// <summary>
    /// A query is bracketed by BeginQuery and EndQuery using the same heap, Type and Index.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void BeginQuery(ID3D12QueryHeap pQueryHeap, D3D12_QUERY_TYPE Type, uint Index);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void EndQuery(ID3D12QueryHeap pQueryHeap, D3D12_QUERY_TYPE Type, uint Index);

    /// <summary>
    /// Writes NumQueries results from StartIndex into pDestinationBuffer at
    /// AlignedDestinationBufferOffset, so 3 queries from index 4 copy entries 4, 5 and 6.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ResolveQueryData(ID3D12QueryHeap pQueryHeap, D3D12_QUERY_TYPE Type, uint StartIndex, uint NumQueries, ID3D12Resource pDestinationBuffer, ulong AlignedDestinationBufferOffset);

    /// <summary>
    /// A null pBuffer turns predication off; otherwise Operation and the value at
    /// AlignedBufferOffset decide whether later commands are skipped.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetPredication([global::System.Runtime.InteropServices.Optional] ID3D12Resource pBuffer, ulong AlignedBufferOffset, D3D12_PREDICATION_OP Operation);

    /// <summary>
    /// pData holds Size bytes, and Metadata tells how to read them.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void SetMarker(uint Metadata, [global::System.Runtime.InteropServices.Optional] void* pData, uint Size);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void BeginEvent(uint Metadata, [global::System.Runtime.InteropServices.Optional] void* pData, uint Size);

    /// <summary>
    /// Closes the most recent BeginEvent, so the two calls must nest in pairs.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void EndEvent();

    /// <summary>
    /// Runs up to MaxCommandCount commands whose arguments are read from pArgumentBuffer at
    /// ArgumentBufferOffset, in the layout that pCommandSignature gives. With pCountBuffer set, the
    /// count is the smaller of MaxCommandCount and the value at CountBufferOffset.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ExecuteIndirect(ID3D12CommandSignature pCommandSignature, uint MaxCommandCount, ID3D12Resource pArgumentBuffer, ulong ArgumentBufferOffset, [global::System.Runtime.InteropServices.Optional] ID3D12Resource pCountBuffer, ulong CountBufferOffset);
}
