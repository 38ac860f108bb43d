using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Graphics.Direct3D12;

namespace Windows.Win32;

/// <summary>Provides extension methods for <see cref="ID3D12Device1"/>.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal static class Graphics_Direct3D12_ID3D12Device1_Extensions
{
    internal static unsafe void GetPrivateData(this ID3D12Device1 @this, in global::System.Guid guid, ref uint pDataSize, [Optional] global::System.Span<byte> pData)
    {
        fixed (global::System.Guid* _guid = &guid)
        fixed (byte* _pData = &pData.GetPinnableReference())
            @this.GetPrivateData(_guid, ref pDataSize, _pData);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void SetPrivateData(this ID3D12Device1 @this, in global::System.Guid guid, [Optional] global::System.ReadOnlySpan<byte> pData)
    {
        fixed (global::System.Guid* _guid = &guid)
        fixed (byte* _pData = &pData.GetPinnableReference())
            @this.SetPrivateData(_guid, (uint)pData.Length, _pData);
    }

    internal static unsafe void SetPrivateDataInterface(this ID3D12Device1 @this, in global::System.Guid guid, [Optional] object pData)
    {
        fixed (global::System.Guid* _guid = &guid)
            @this.SetPrivateDataInterface(_guid, pData);
    }

    internal static unsafe void SetName(this ID3D12Device1 @this, string Name)
    {
        fixed (char* _Name = Name)
            @this.SetName((global::Windows.Win32.Foundation.PCWSTR)_Name);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateCommandQueue<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, in D3D12_COMMAND_QUEUE_DESC pDesc, out T ppCommandQueue)
        where T : class
    {
        void* __ppCommandQueue_native = null;
        try
        {
            fixed (D3D12_COMMAND_QUEUE_DESC* _pDesc = &pDesc)
            {
                global::System.Guid __iid_ppCommandQueue = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateCommandQueue(_pDesc, &__iid_ppCommandQueue, out __ppCommandQueue_native);
                ppCommandQueue = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppCommandQueue_native)!;
            }
        }
        finally
        {
            if (__ppCommandQueue_native != null)
            {
                Marshal.Release((nint)__ppCommandQueue_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateCommandAllocator<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, D3D12_COMMAND_LIST_TYPE type, out T ppCommandAllocator)
        where T : class
    {
        void* __ppCommandAllocator_native = null;
        try
        {
            global::System.Guid __iid_ppCommandAllocator = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.CreateCommandAllocator(type, &__iid_ppCommandAllocator, out __ppCommandAllocator_native);
            ppCommandAllocator = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppCommandAllocator_native)!;
        }
        finally
        {
            if (__ppCommandAllocator_native != null)
            {
                Marshal.Release((nint)__ppCommandAllocator_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateGraphicsPipelineState<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, in D3D12_GRAPHICS_PIPELINE_STATE_DESC pDesc, out T ppPipelineState)
        where T : class
    {
        void* __ppPipelineState_native = null;
        try
        {
            global::System.Guid __iid_ppPipelineState = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.CreateGraphicsPipelineState(in pDesc, &__iid_ppPipelineState, out __ppPipelineState_native);
            ppPipelineState = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppPipelineState_native)!;
        }
        finally
        {
            if (__ppPipelineState_native != null)
            {
                Marshal.Release((nint)__ppPipelineState_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateComputePipelineState<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, in D3D12_COMPUTE_PIPELINE_STATE_DESC pDesc, out T ppPipelineState)
        where T : class
    {
        void* __ppPipelineState_native = null;
        try
        {
            global::System.Guid __iid_ppPipelineState = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.CreateComputePipelineState(in pDesc, &__iid_ppPipelineState, out __ppPipelineState_native);
            ppPipelineState = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppPipelineState_native)!;
        }
        finally
        {
            if (__ppPipelineState_native != null)
            {
                Marshal.Release((nint)__ppPipelineState_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateCommandList<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, uint nodeMask, D3D12_COMMAND_LIST_TYPE type, ID3D12CommandAllocator pCommandAllocator, [Optional] ID3D12PipelineState? pInitialState, out T ppCommandList)
        where T : class
    {
        void* __ppCommandList_native = null;
        try
        {
            global::System.Guid __iid_ppCommandList = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.CreateCommandList(nodeMask, type, pCommandAllocator, pInitialState, &__iid_ppCommandList, out __ppCommandList_native);
            ppCommandList = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppCommandList_native)!;
        }
        finally
        {
            if (__ppCommandList_native != null)
            {
                Marshal.Release((nint)__ppCommandList_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CheckFeatureSupport(this ID3D12Device1 @this, D3D12_FEATURE Feature, global::System.Span<byte> pFeatureSupportData)
    {
        fixed (byte* _pFeatureSupportData = &pFeatureSupportData.GetPinnableReference())
            @this.CheckFeatureSupport(Feature, _pFeatureSupportData, (uint)pFeatureSupportData.Length);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateDescriptorHeap<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, in D3D12_DESCRIPTOR_HEAP_DESC pDescriptorHeapDesc, out T ppvHeap)
        where T : class
    {
        void* __ppvHeap_native = null;
        try
        {
            fixed (D3D12_DESCRIPTOR_HEAP_DESC* _pDescriptorHeapDesc = &pDescriptorHeapDesc)
            {
                global::System.Guid __iid_ppvHeap = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateDescriptorHeap(_pDescriptorHeapDesc, &__iid_ppvHeap, out __ppvHeap_native);
                ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppvHeap_native)!;
            }
        }
        finally
        {
            if (__ppvHeap_native != null)
            {
                Marshal.Release((nint)__ppvHeap_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateRootSignature<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, uint nodeMask, void* pBlobWithRootSignature, nuint blobLengthInBytes, out T ppvRootSignature)
        where T : class
    {
        void* __ppvRootSignature_native = null;
        try
        {
            global::System.Guid __iid_ppvRootSignature = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.CreateRootSignature(nodeMask, pBlobWithRootSignature, blobLengthInBytes, &__iid_ppvRootSignature, out __ppvRootSignature_native);
            ppvRootSignature = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppvRootSignature_native)!;
        }
        finally
        {
            if (__ppvRootSignature_native != null)
            {
                Marshal.Release((nint)__ppvRootSignature_native);
            }
        }
    }

    internal static unsafe void CreateSampler(this ID3D12Device1 @this, in D3D12_SAMPLER_DESC pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor)
    {
        fixed (D3D12_SAMPLER_DESC* _pDesc = &pDesc)
            @this.CreateSampler(_pDesc, DestDescriptor);
    }

    internal static unsafe void CopyDescriptors(this ID3D12Device1 @this, global::System.ReadOnlySpan<D3D12_CPU_DESCRIPTOR_HANDLE> pDestDescriptorRangeStarts, [Optional] global::System.ReadOnlySpan<uint> pDestDescriptorRangeSizes, global::System.ReadOnlySpan<D3D12_CPU_DESCRIPTOR_HANDLE> pSrcDescriptorRangeStarts, [Optional] global::System.ReadOnlySpan<uint> pSrcDescriptorRangeSizes, D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapsType)
    {
        if (!pDestDescriptorRangeStarts.IsEmpty && !pDestDescriptorRangeSizes.IsEmpty && pDestDescriptorRangeStarts.Length != pDestDescriptorRangeSizes.Length)
        {
            throw new global::System.ArgumentException();
        }

        if (!pSrcDescriptorRangeStarts.IsEmpty && !pSrcDescriptorRangeSizes.IsEmpty && pSrcDescriptorRangeStarts.Length != pSrcDescriptorRangeSizes.Length)
        {
            throw new global::System.ArgumentException();
        }

        fixed (D3D12_CPU_DESCRIPTOR_HANDLE* _pDestDescriptorRangeStarts = &pDestDescriptorRangeStarts.GetPinnableReference())
        fixed (uint* _pDestDescriptorRangeSizes = &pDestDescriptorRangeSizes.GetPinnableReference())
        fixed (D3D12_CPU_DESCRIPTOR_HANDLE* _pSrcDescriptorRangeStarts = &pSrcDescriptorRangeStarts.GetPinnableReference())
        fixed (uint* _pSrcDescriptorRangeSizes = &pSrcDescriptorRangeSizes.GetPinnableReference())
            @this.CopyDescriptors((uint)(pDestDescriptorRangeSizes.IsEmpty ? pDestDescriptorRangeStarts.Length : pDestDescriptorRangeSizes.Length), _pDestDescriptorRangeStarts, _pDestDescriptorRangeSizes, (uint)(pSrcDescriptorRangeSizes.IsEmpty ? pSrcDescriptorRangeStarts.Length : pSrcDescriptorRangeSizes.Length), _pSrcDescriptorRangeStarts, _pSrcDescriptorRangeSizes, DescriptorHeapsType);
    }

    internal static unsafe D3D12_RESOURCE_ALLOCATION_INFO GetResourceAllocationInfo(this ID3D12Device1 @this, uint visibleMask, global::System.ReadOnlySpan<D3D12_RESOURCE_DESC> pResourceDescs)
    {
        fixed (D3D12_RESOURCE_DESC* _pResourceDescs = &pResourceDescs.GetPinnableReference())
        {
            D3D12_RESOURCE_ALLOCATION_INFO __result = default;
            return *@this.GetResourceAllocationInfo_StructReturn(&__result, visibleMask, (uint)pResourceDescs.Length, _pResourceDescs);
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe D3D12_HEAP_PROPERTIES GetCustomHeapProperties(this ID3D12Device1 @this, uint nodeMask, D3D12_HEAP_TYPE heapType)
    {
        D3D12_HEAP_PROPERTIES __result = default;
        return *@this.GetCustomHeapProperties_StructReturn(&__result, nodeMask, heapType);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateHeap<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, in D3D12_HEAP_DESC pDesc, out T ppvHeap)
        where T : class
    {
        void* __ppvHeap_native = null;
        try
        {
            fixed (D3D12_HEAP_DESC* _pDesc = &pDesc)
            {
                global::System.Guid __iid_ppvHeap = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateHeap(_pDesc, &__iid_ppvHeap, out __ppvHeap_native);
                ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppvHeap_native)!;
            }
        }
        finally
        {
            if (__ppvHeap_native != null)
            {
                Marshal.Release((nint)__ppvHeap_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void OpenSharedHandle<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, global::System.Runtime.InteropServices.SafeHandle NTHandle, out T ppvObj)
        where T : class
    {
        bool __NTHandle_handle_addref = default;
        void* __ppvObj_native = null;
        try
        {
            global::Windows.Win32.Foundation.HANDLE __NTHandle_local;
            if (NTHandle is object)
            {
                NTHandle.DangerousAddRef(ref __NTHandle_handle_addref);
                __NTHandle_local = (global::Windows.Win32.Foundation.HANDLE)NTHandle.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(NTHandle));
            }

            global::System.Guid __iid_ppvObj = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.OpenSharedHandle(__NTHandle_local, &__iid_ppvObj, out __ppvObj_native);
            ppvObj = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppvObj_native)!;
        }
        finally
        {
            if (__NTHandle_handle_addref)
            {
                NTHandle.DangerousRelease();
            }

            if (__ppvObj_native != null)
            {
                Marshal.Release((nint)__ppvObj_native);
            }
        }
    }

    internal static unsafe void OpenSharedHandleByName(this ID3D12Device1 @this, string Name, uint Access, out global::Microsoft.Win32.SafeHandles.SafeFileHandle pNTHandle)
    {
        fixed (char* _Name = Name)
        {
            pNTHandle = new global::Microsoft.Win32.SafeHandles.SafeFileHandle(default, true);
            global::Windows.Win32.Foundation.HANDLE __pNTHandle_native;
            @this.OpenSharedHandleByName((global::Windows.Win32.Foundation.PCWSTR)_Name, Access, &__pNTHandle_native);
            Marshal.InitHandle(pNTHandle, (nint)__pNTHandle_native);
        }
    }

    [OverloadResolutionPriority(1)]
    internal static void MakeResident(this ID3D12Device1 @this, ID3D12Pageable[]? ppObjects)
    {
        @this.MakeResident((uint)(ppObjects != null ? ppObjects.Length : 0), ppObjects);
    }

    [OverloadResolutionPriority(1)]
    internal static void Evict(this ID3D12Device1 @this, ID3D12Pageable[]? ppObjects)
    {
        @this.Evict((uint)(ppObjects != null ? ppObjects.Length : 0), ppObjects);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateFence<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, ulong InitialValue, D3D12_FENCE_FLAGS Flags, out T ppFence)
        where T : class
    {
        void* __ppFence_native = null;
        try
        {
            global::System.Guid __iid_ppFence = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.CreateFence(InitialValue, Flags, &__iid_ppFence, out __ppFence_native);
            ppFence = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppFence_native)!;
        }
        finally
        {
            if (__ppFence_native != null)
            {
                Marshal.Release((nint)__ppFence_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void GetCopyableFootprints(this ID3D12Device1 @this, in D3D12_RESOURCE_DESC pResourceDesc, uint FirstSubresource, ulong BaseOffset, [Optional] global::System.Span<D3D12_PLACED_SUBRESOURCE_FOOTPRINT> pLayouts, [Optional] global::System.Span<uint> pNumRows, [Optional] global::System.Span<ulong> pRowSizeInBytes, out ulong pTotalBytes)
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

        fixed (D3D12_RESOURCE_DESC* _pResourceDesc = &pResourceDesc)
        fixed (D3D12_PLACED_SUBRESOURCE_FOOTPRINT* _pLayouts = &pLayouts.GetPinnableReference())
        fixed (uint* _pNumRows = &pNumRows.GetPinnableReference())
        fixed (ulong* _pRowSizeInBytes = &pRowSizeInBytes.GetPinnableReference())
        fixed (ulong* _pTotalBytes = &pTotalBytes)
            @this.GetCopyableFootprints(_pResourceDesc, FirstSubresource, (uint)(pRowSizeInBytes.IsEmpty ? pNumRows.IsEmpty ? pLayouts.Length : pNumRows.Length : pRowSizeInBytes.Length), BaseOffset, _pLayouts, _pNumRows, _pRowSizeInBytes, _pTotalBytes);
    }

    internal static unsafe void GetCopyableFootprints(this ID3D12Device1 @this, in D3D12_RESOURCE_DESC pResourceDesc, uint FirstSubresource, ulong BaseOffset, [Optional] global::System.Span<D3D12_PLACED_SUBRESOURCE_FOOTPRINT> pLayouts, [Optional] global::System.Span<uint> pNumRows, [Optional] global::System.Span<ulong> pRowSizeInBytes)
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

        fixed (D3D12_RESOURCE_DESC* _pResourceDesc = &pResourceDesc)
        fixed (D3D12_PLACED_SUBRESOURCE_FOOTPRINT* _pLayouts = &pLayouts.GetPinnableReference())
        fixed (uint* _pNumRows = &pNumRows.GetPinnableReference())
        fixed (ulong* _pRowSizeInBytes = &pRowSizeInBytes.GetPinnableReference())
            @this.GetCopyableFootprints(_pResourceDesc, FirstSubresource, (uint)(pRowSizeInBytes.IsEmpty ? pNumRows.IsEmpty ? pLayouts.Length : pNumRows.Length : pRowSizeInBytes.Length), BaseOffset, _pLayouts, _pNumRows, _pRowSizeInBytes, null);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateQueryHeap<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, in D3D12_QUERY_HEAP_DESC pDesc, out T ppvHeap)
        where T : class
    {
        void* __ppvHeap_native = null;
        try
        {
            fixed (D3D12_QUERY_HEAP_DESC* _pDesc = &pDesc)
            {
                global::System.Guid __iid_ppvHeap = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateQueryHeap(_pDesc, &__iid_ppvHeap, out __ppvHeap_native);
                ppvHeap = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppvHeap_native)!;
            }
        }
        finally
        {
            if (__ppvHeap_native != null)
            {
                Marshal.Release((nint)__ppvHeap_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreateCommandSignature<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, in D3D12_COMMAND_SIGNATURE_DESC pDesc, [Optional] ID3D12RootSignature? pRootSignature, out T ppvCommandSignature)
        where T : class
    {
        void* __ppvCommandSignature_native = null;
        try
        {
            fixed (D3D12_COMMAND_SIGNATURE_DESC* _pDesc = &pDesc)
            {
                global::System.Guid __iid_ppvCommandSignature = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateCommandSignature(_pDesc, pRootSignature, &__iid_ppvCommandSignature, out __ppvCommandSignature_native);
                ppvCommandSignature = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppvCommandSignature_native)!;
            }
        }
        finally
        {
            if (__ppvCommandSignature_native != null)
            {
                Marshal.Release((nint)__ppvCommandSignature_native);
            }
        }
    }

    internal static unsafe void GetResourceTiling(this ID3D12Device1 @this, ID3D12Resource pTiledResource, out uint pNumTilesForEntireResource, out D3D12_PACKED_MIP_INFO pPackedMipDesc, out D3D12_TILE_SHAPE pStandardTileShapeForNonPackedMips, ref uint pNumSubresourceTilings, uint FirstSubresourceTilingToGet, global::System.Span<D3D12_SUBRESOURCE_TILING> pSubresourceTilingsForNonPackedMips)
    {
        fixed (D3D12_SUBRESOURCE_TILING* _pSubresourceTilingsForNonPackedMips = &pSubresourceTilingsForNonPackedMips.GetPinnableReference())
        fixed (uint* _pNumSubresourceTilings = &pNumSubresourceTilings)
        fixed (D3D12_TILE_SHAPE* _pStandardTileShapeForNonPackedMips = &pStandardTileShapeForNonPackedMips)
        fixed (D3D12_PACKED_MIP_INFO* _pPackedMipDesc = &pPackedMipDesc)
        fixed (uint* _pNumTilesForEntireResource = &pNumTilesForEntireResource)
            @this.GetResourceTiling(pTiledResource, _pNumTilesForEntireResource, _pPackedMipDesc, _pStandardTileShapeForNonPackedMips, _pNumSubresourceTilings, FirstSubresourceTilingToGet, _pSubresourceTilingsForNonPackedMips);
    }

    internal static unsafe void GetResourceTiling(this ID3D12Device1 @this, ID3D12Resource pTiledResource, uint FirstSubresourceTilingToGet, global::System.Span<D3D12_SUBRESOURCE_TILING> pSubresourceTilingsForNonPackedMips)
    {
        fixed (D3D12_SUBRESOURCE_TILING* _pSubresourceTilingsForNonPackedMips = &pSubresourceTilingsForNonPackedMips.GetPinnableReference())
            @this.GetResourceTiling(pTiledResource, null, null, null, null, FirstSubresourceTilingToGet, _pSubresourceTilingsForNonPackedMips);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe global::Windows.Win32.Foundation.LUID GetAdapterLuid(this ID3D12Device1 @this)
    {
        global::Windows.Win32.Foundation.LUID __result = default;
        return *@this.GetAdapterLuid_StructReturn(&__result);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void CreatePipelineLibrary<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)] T>(this ID3D12Device1 @this, void* pLibraryBlob, nuint BlobLength, out T ppPipelineLibrary)
        where T : class
    {
        void* __ppPipelineLibrary_native = null;
        try
        {
            global::System.Guid __iid_ppPipelineLibrary = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.CreatePipelineLibrary(pLibraryBlob, BlobLength, &__iid_ppPipelineLibrary, out __ppPipelineLibrary_native);
            ppPipelineLibrary = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)__ppPipelineLibrary_native)!;
        }
        finally
        {
            if (__ppPipelineLibrary_native != null)
            {
                Marshal.Release((nint)__ppPipelineLibrary_native);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static void SetEventOnMultipleFenceCompletion(this ID3D12Device1 @this, ID3D12Fence[]? ppFences, ulong[]? pFenceValues, D3D12_MULTIPLE_FENCE_WAIT_FLAGS Flags, global::System.Runtime.InteropServices.SafeHandle hEvent)
    {
        bool __hEvent_handle_addref = default;
        try
        {
            if (ppFences is not null && pFenceValues is not null)
            {
                if ((ppFences is not null ? ppFences.Length : 0) != (pFenceValues is not null ? pFenceValues.Length : 0))
                {
                    throw new global::System.ArgumentException();
                }
            }

            global::Windows.Win32.Foundation.HANDLE __hEvent_local;
            if (hEvent is object)
            {
                hEvent.DangerousAddRef(ref __hEvent_handle_addref);
                __hEvent_local = (global::Windows.Win32.Foundation.HANDLE)hEvent.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hEvent));
            }

            @this.SetEventOnMultipleFenceCompletion(ppFences, pFenceValues, (uint)(pFenceValues is null ? ppFences is not null ? ppFences.Length : 0 : pFenceValues is not null ? pFenceValues.Length : 0), Flags, __hEvent_local);
        }
        finally
        {
            if (__hEvent_handle_addref)
            {
                hEvent.DangerousRelease();
            }
        }
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe void SetResidencyPriority(this ID3D12Device1 @this, ID3D12Pageable[]? ppObjects, global::System.ReadOnlySpan<D3D12_RESIDENCY_PRIORITY> pPriorities)
    {
        fixed (D3D12_RESIDENCY_PRIORITY* _pPriorities = &pPriorities.GetPinnableReference())
        {
            if (ppObjects is not null && !pPriorities.IsEmpty)
            {
                if ((ppObjects is not null ? ppObjects.Length : 0) != pPriorities.Length)
                {
                    throw new global::System.ArgumentException();
                }
            }

            @this.SetResidencyPriority((uint)(pPriorities.IsEmpty ? ppObjects is not null ? ppObjects.Length : 0 : pPriorities.Length), ppObjects, _pPriorities);
        }
    }
}
