using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct3D12;
using Microsoft.Win32.SafeHandles;

namespace Windows.Win32
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal static unsafe class Graphics_Direct3D12_ID3D12Device3_Extensions
    {
        internal static void GetPrivateData(this ID3D12Device3 @this, in Guid guid, ref uint pDataSize, [Optional] Span<byte> pData)
        {
            fixed (byte* pData2 = &pData.GetPinnableReference())
            fixed (Guid* guid2 = &guid)
                @this.GetPrivateData(guid2, ref pDataSize, pData2);
        }

        [OverloadResolutionPriority(1)]
        internal static void SetPrivateData(this ID3D12Device3 @this, in Guid guid, [Optional] ReadOnlySpan<byte> pData)
        {
            fixed (byte* pData2 = &pData.GetPinnableReference())
            fixed (Guid* guid2 = &guid)
                @this.SetPrivateData(guid2, (uint)pData.Length, pData2);
        }

        internal static void SetPrivateDataInterface(this ID3D12Device3 @this, in Guid guid, [Optional] object? pData)
        {
            fixed (Guid* guid2 = &guid)
                @this.SetPrivateDataInterface(guid2, pData);
        }

        internal static void SetName(this ID3D12Device3 @this, string Name)
        {
            fixed (char* Name2 = Name)
                @this.SetName((PCWSTR)Name2);
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateCommandQueue<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, in D3D12_COMMAND_QUEUE_DESC pDesc, out T? ppCommandQueue) where T : class
        {
            void* pCommandQueue = null;

            try
            {
                fixed (D3D12_COMMAND_QUEUE_DESC* pDesc2 = &pDesc)
                {
                    Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateCommandQueue(pDesc2, &riid, out pCommandQueue);
                    ppCommandQueue = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pCommandQueue);
                }
            }
            finally
            {
                if (pCommandQueue != null)
                    Marshal.Release((nint)pCommandQueue);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateCommandAllocator<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, D3D12_COMMAND_LIST_TYPE type, out T? ppCommandAllocator) where T : class
        {
            void* pCommandAllocator = null;

            try
            {
                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateCommandAllocator(type, &riid, out pCommandAllocator);
                ppCommandAllocator = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pCommandAllocator);
            }
            finally
            {
                if (pCommandAllocator != null)
                    Marshal.Release((nint)pCommandAllocator);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateGraphicsPipelineState<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, in D3D12_GRAPHICS_PIPELINE_STATE_DESC pDesc, out T? ppPipelineState) where T : class
        {
            void* pPipelineState = null;

            try
            {
                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateGraphicsPipelineState(in pDesc, &riid, out pPipelineState);
                ppPipelineState = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pPipelineState);
            }
            finally
            {
                if (pPipelineState != null)
                    Marshal.Release((nint)pPipelineState);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateComputePipelineState<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, in D3D12_COMPUTE_PIPELINE_STATE_DESC pDesc, out T? ppPipelineState) where T : class
        {
            void* pPipelineState = null;

            try
            {
                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateComputePipelineState(in pDesc, &riid, out pPipelineState);
                ppPipelineState = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pPipelineState);
            }
            finally
            {
                if (pPipelineState != null)
                    Marshal.Release((nint)pPipelineState);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateCommandList<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, uint nodeMask, D3D12_COMMAND_LIST_TYPE type, ID3D12CommandAllocator pCommandAllocator, [Optional] ID3D12PipelineState? pInitialState, out T? ppCommandList) where T : class
        {
            void* pCommandList = null;

            try
            {
                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateCommandList(nodeMask, type, pCommandAllocator, pInitialState, &riid, out pCommandList);
                ppCommandList = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pCommandList);
            }
            finally
            {
                if (pCommandList != null)
                    Marshal.Release((nint)pCommandList);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CheckFeatureSupport(this ID3D12Device3 @this, D3D12_FEATURE Feature, Span<byte> pFeatureSupportData)
        {
            fixed (byte* pFeatureSupportData2 = &pFeatureSupportData.GetPinnableReference())
                @this.CheckFeatureSupport(Feature, pFeatureSupportData2, (uint)pFeatureSupportData.Length);
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateDescriptorHeap<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, in D3D12_DESCRIPTOR_HEAP_DESC pDescriptorHeapDesc, out T? ppvHeap) where T : class
        {
            void* pvHeap = null;

            try
            {
                fixed (D3D12_DESCRIPTOR_HEAP_DESC* pDescriptorHeapDesc2 = &pDescriptorHeapDesc)
                {
                    Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateDescriptorHeap(pDescriptorHeapDesc2, &riid, out pvHeap);
                    ppvHeap = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pvHeap);
                }
            }
            finally
            {
                if (pvHeap != null)
                    Marshal.Release((nint)pvHeap);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateRootSignature<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, uint nodeMask, void* pBlobWithRootSignature, nuint blobLengthInBytes, out T? ppvRootSignature) where T : class
        {
            void* pvRootSignature = null;

            try
            {
                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateRootSignature(nodeMask, pBlobWithRootSignature, blobLengthInBytes, &riid, out pvRootSignature);
                ppvRootSignature = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pvRootSignature);
            }
            finally
            {
                if (pvRootSignature != null)
                    Marshal.Release((nint)pvRootSignature);
            }
        }

        internal static void CreateSampler(this ID3D12Device3 @this, in D3D12_SAMPLER_DESC pDesc, D3D12_CPU_DESCRIPTOR_HANDLE DestDescriptor)
        {
            fixed (D3D12_SAMPLER_DESC* pDesc2 = &pDesc)
                @this.CreateSampler(pDesc2, DestDescriptor);
        }

        internal static void CopyDescriptors(this ID3D12Device3 @this, ReadOnlySpan<D3D12_CPU_DESCRIPTOR_HANDLE> pDestDescriptorRangeStarts, [Optional] ReadOnlySpan<uint> pDestDescriptorRangeSizes, ReadOnlySpan<D3D12_CPU_DESCRIPTOR_HANDLE> pSrcDescriptorRangeStarts, [Optional] ReadOnlySpan<uint> pSrcDescriptorRangeSizes, D3D12_DESCRIPTOR_HEAP_TYPE DescriptorHeapsType)
        {
            fixed (uint* pSrcDescriptorRangeSizes2 = &pSrcDescriptorRangeSizes.GetPinnableReference())
            fixed (D3D12_CPU_DESCRIPTOR_HANDLE* pSrcDescriptorRangeStarts2 = &pSrcDescriptorRangeStarts.GetPinnableReference())
            fixed (uint* pDestDescriptorRangeSizes2 = &pDestDescriptorRangeSizes.GetPinnableReference())
            fixed (D3D12_CPU_DESCRIPTOR_HANDLE* pDestDescriptorRangeStarts2 = &pDestDescriptorRangeStarts.GetPinnableReference())
            {
                if (!pDestDescriptorRangeStarts.IsEmpty && !pDestDescriptorRangeSizes.IsEmpty && pDestDescriptorRangeStarts.Length != pDestDescriptorRangeSizes.Length)
                    throw new ArgumentException();

                if (!pSrcDescriptorRangeStarts.IsEmpty && !pSrcDescriptorRangeSizes.IsEmpty && pSrcDescriptorRangeStarts.Length != pSrcDescriptorRangeSizes.Length)
                    throw new ArgumentException();

                @this.CopyDescriptors((uint)(pDestDescriptorRangeSizes.IsEmpty ? pDestDescriptorRangeStarts.Length : pDestDescriptorRangeSizes.Length), pDestDescriptorRangeStarts2, pDestDescriptorRangeSizes2, (uint)(pSrcDescriptorRangeSizes.IsEmpty ? pSrcDescriptorRangeStarts.Length : pSrcDescriptorRangeSizes.Length), pSrcDescriptorRangeStarts2, pSrcDescriptorRangeSizes2, DescriptorHeapsType);
            }
        }

        internal static D3D12_RESOURCE_ALLOCATION_INFO GetResourceAllocationInfo(this ID3D12Device3 @this, uint visibleMask, ReadOnlySpan<D3D12_RESOURCE_DESC> pResourceDescs)
        {
            fixed (D3D12_RESOURCE_DESC* pResourceDescs2 = &pResourceDescs.GetPinnableReference())
            {
                D3D12_RESOURCE_ALLOCATION_INFO r = default;
                return *@this.GetResourceAllocationInfo_StructReturn(&r, visibleMask, (uint)pResourceDescs.Length, pResourceDescs2);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static D3D12_HEAP_PROPERTIES GetCustomHeapProperties(this ID3D12Device3 @this, uint nodeMask, D3D12_HEAP_TYPE heapType)
        {
            D3D12_HEAP_PROPERTIES r = default;
            return *@this.GetCustomHeapProperties_StructReturn(&r, nodeMask, heapType);
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateHeap<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, in D3D12_HEAP_DESC pDesc, out T? ppvHeap) where T : class
        {
            void* pvHeap = null;

            try
            {
                fixed (D3D12_HEAP_DESC* pDesc2 = &pDesc)
                {
                    Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateHeap(pDesc2, &riid, out pvHeap);
                    ppvHeap = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pvHeap);
                }
            }
            finally
            {
                if (pvHeap != null)
                    Marshal.Release((nint)pvHeap);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void OpenSharedHandle<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, SafeHandle NTHandle, out T? ppvObj) where T : class
        {
            bool NTHandle_addRefd = false;
            void* ppvObj2 = null;

            try
            {
                HANDLE __NTHandle_native;

                if (NTHandle is not null)
                {
                    NTHandle.DangerousAddRef(ref NTHandle_addRefd);
                    __NTHandle_native = (HANDLE)NTHandle.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(NTHandle));
                }

                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.OpenSharedHandle(__NTHandle_native, &riid, out ppvObj2);
                ppvObj = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvObj2);
            }
            finally
            {
                if (NTHandle_addRefd)
                    NTHandle.DangerousRelease();

                if (ppvObj2 != null)
                    Marshal.Release((nint)ppvObj2);
            }
        }

        internal static void OpenSharedHandleByName(this ID3D12Device3 @this, string Name, uint Access, out SafeFileHandle pNTHandle)
        {
            fixed (char* Name2 = Name)
            {
                pNTHandle = new SafeFileHandle((nint)0, true);
                HANDLE __pNTHandle_native;
                @this.OpenSharedHandleByName((PCWSTR)Name2, Access, &__pNTHandle_native);
                Marshal.InitHandle(pNTHandle, (nint)__pNTHandle_native);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void MakeResident(this ID3D12Device3 @this, ID3D12Pageable[]? ppObjects)
        {
            @this.MakeResident((uint)(ppObjects is null ? 0 : ppObjects.Length), ppObjects);
        }

        [OverloadResolutionPriority(1)]
        internal static void Evict(this ID3D12Device3 @this, ID3D12Pageable[]? ppObjects)
        {
            @this.Evict((uint)(ppObjects is null ? 0 : ppObjects.Length), ppObjects);
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateFence<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, ulong InitialValue, D3D12_FENCE_FLAGS Flags, out T? ppFence) where T : class
        {
            void* ppFence2 = null;

            try
            {
                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreateFence(InitialValue, Flags, &riid, out ppFence2);
                ppFence = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppFence2);
            }
            finally
            {
                if (ppFence2 != null)
                    Marshal.Release((nint)ppFence2);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void GetCopyableFootprints(this ID3D12Device3 @this, in D3D12_RESOURCE_DESC pResourceDesc, uint FirstSubresource, ulong BaseOffset, [Optional] Span<D3D12_PLACED_SUBRESOURCE_FOOTPRINT> pLayouts, [Optional] Span<uint> pNumRows, [Optional] Span<ulong> pRowSizeInBytes, out ulong pTotalBytes)
        {
            fixed (ulong* pTotalBytes2 = &pTotalBytes)
            fixed (ulong* pRowSizeInBytes2 = &pRowSizeInBytes.GetPinnableReference())
            fixed (uint* pNumRows2 = &pNumRows.GetPinnableReference())
            fixed (D3D12_PLACED_SUBRESOURCE_FOOTPRINT* pLayouts2 = &pLayouts.GetPinnableReference())
            fixed (D3D12_RESOURCE_DESC* pResourceDesc2 = &pResourceDesc)
            {
                if (!pLayouts.IsEmpty && !pNumRows.IsEmpty && pLayouts.Length != pNumRows.Length)
                    throw new ArgumentException();

                if (!pLayouts.IsEmpty && !pRowSizeInBytes.IsEmpty && pLayouts.Length != pRowSizeInBytes.Length)
                    throw new ArgumentException();
                if (!pNumRows.IsEmpty && !pRowSizeInBytes.IsEmpty && pNumRows.Length != pRowSizeInBytes.Length)
                    throw new ArgumentException();

                @this.GetCopyableFootprints(pResourceDesc2, FirstSubresource, (uint)(pRowSizeInBytes.IsEmpty ? (pNumRows.IsEmpty ? pLayouts.Length : pNumRows.Length) : pRowSizeInBytes.Length), BaseOffset, pLayouts2, pNumRows2, pRowSizeInBytes2, pTotalBytes2);
            }
        }

        internal static void GetCopyableFootprints(this ID3D12Device3 @this, in D3D12_RESOURCE_DESC pResourceDesc, uint FirstSubresource, ulong BaseOffset, [Optional] Span<D3D12_PLACED_SUBRESOURCE_FOOTPRINT> pLayouts, [Optional] Span<uint> pNumRows, [Optional] Span<ulong> pRowSizeInBytes)
        {
            fixed (ulong* pRowSizeInBytes2 = &pRowSizeInBytes.GetPinnableReference())
            fixed (uint* pNumRows2 = &pNumRows.GetPinnableReference())
            fixed (D3D12_PLACED_SUBRESOURCE_FOOTPRINT* pLayouts2 = &pLayouts.GetPinnableReference())
            fixed (D3D12_RESOURCE_DESC* pResourceDesc2 = &pResourceDesc)
            {
                if (!pLayouts.IsEmpty && !pNumRows.IsEmpty && pLayouts.Length != pNumRows.Length)
                    throw new ArgumentException();

                if (!pLayouts.IsEmpty && !pRowSizeInBytes.IsEmpty && pLayouts.Length != pRowSizeInBytes.Length)
                    throw new ArgumentException();
                if (!pNumRows.IsEmpty && !pRowSizeInBytes.IsEmpty && pNumRows.Length != pRowSizeInBytes.Length)
                    throw new ArgumentException();

                @this.GetCopyableFootprints(pResourceDesc2, FirstSubresource, (uint)(pRowSizeInBytes.IsEmpty ? (pNumRows.IsEmpty ? pLayouts.Length : pNumRows.Length) : pRowSizeInBytes.Length), BaseOffset, pLayouts2, pNumRows2, pRowSizeInBytes2, null);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateQueryHeap<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, in D3D12_QUERY_HEAP_DESC pDesc, out T? ppvHeap) where T : class
        {
            void* pvHeap = null;

            try
            {
                fixed (D3D12_QUERY_HEAP_DESC* pDesc2 = &pDesc)
                {
                    Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateQueryHeap(pDesc2, &riid, out pvHeap);
                    ppvHeap = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pvHeap);
                }
            }
            finally
            {
                if (pvHeap != null)
                    Marshal.Release((nint)pvHeap);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CreateCommandSignature<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, in D3D12_COMMAND_SIGNATURE_DESC pDesc, [Optional] ID3D12RootSignature? pRootSignature, out T? ppvCommandSignature) where T : class
        {
            void* ppvCommandSignature2 = null;

            try
            {
                fixed (D3D12_COMMAND_SIGNATURE_DESC* pDesc2 = &pDesc)
                {
                    Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreateCommandSignature(pDesc2, pRootSignature, &riid, out ppvCommandSignature2);
                    ppvCommandSignature = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvCommandSignature2);
                }
            }
            finally
            {
                if (ppvCommandSignature2 != null)
                    Marshal.Release((nint)ppvCommandSignature2);
            }
        }

        internal static void GetResourceTiling(this ID3D12Device3 @this, ID3D12Resource pTiledResource, out uint pNumTilesForEntireResource, out D3D12_PACKED_MIP_INFO pPackedMipDesc, out D3D12_TILE_SHAPE pStandardTileShapeForNonPackedMips, ref uint pNumSubresourceTilings, uint FirstSubresourceTilingToGet, Span<D3D12_SUBRESOURCE_TILING> pSubresourceTilingsForNonPackedMips)
        {
            fixed (D3D12_SUBRESOURCE_TILING* pSubresourceTilingsForNonPackedMips2 = &pSubresourceTilingsForNonPackedMips.GetPinnableReference())
            fixed (uint* pNumSubresourceTilings2 = &pNumSubresourceTilings)
            fixed (D3D12_TILE_SHAPE* pStandardTileShapeForNonPackedMips2 = &pStandardTileShapeForNonPackedMips)
            fixed (D3D12_PACKED_MIP_INFO* pPackedMipDesc2 = &pPackedMipDesc)
            fixed (uint* pNumTilesForEntireResource2 = &pNumTilesForEntireResource)
                @this.GetResourceTiling(pTiledResource, pNumTilesForEntireResource2, pPackedMipDesc2, pStandardTileShapeForNonPackedMips2, pNumSubresourceTilings2, FirstSubresourceTilingToGet, pSubresourceTilingsForNonPackedMips2);
        }

        internal static void GetResourceTiling(this ID3D12Device3 @this, ID3D12Resource pTiledResource, uint FirstSubresourceTilingToGet, Span<D3D12_SUBRESOURCE_TILING> pSubresourceTilingsForNonPackedMips)
        {
            fixed (D3D12_SUBRESOURCE_TILING* pSubresourceTilingsForNonPackedMips2 = &pSubresourceTilingsForNonPackedMips.GetPinnableReference())
                @this.GetResourceTiling(pTiledResource, null, null, null, null, FirstSubresourceTilingToGet, pSubresourceTilingsForNonPackedMips2);
        }

        [OverloadResolutionPriority(1)]
        internal static LUID GetAdapterLuid(this ID3D12Device3 @this)
        {
            LUID r = default;
            return *@this.GetAdapterLuid_StructReturn(&r);
        }

        [OverloadResolutionPriority(1)]
        internal static void CreatePipelineLibrary<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, void* pLibraryBlob, nuint BlobLength, out T? ppPipelineLibrary) where T : class
        {
            void* ppPipelineLibrary2 = null;

            try
            {
                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.CreatePipelineLibrary(pLibraryBlob, BlobLength, &riid, out ppPipelineLibrary2);
                ppPipelineLibrary = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppPipelineLibrary2);
            }
            finally
            {
                if (ppPipelineLibrary2 != null)
                    Marshal.Release((nint)ppPipelineLibrary2);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void SetEventOnMultipleFenceCompletion(this ID3D12Device3 @this, ID3D12Fence[]? ppFences, ulong[]? pFenceValues, D3D12_MULTIPLE_FENCE_WAIT_FLAGS Flags, SafeHandle hEvent)
        {
            bool hEvent_addRefd = false;

            try
            {
                if (ppFences is not null && pFenceValues is not null)
                {
                    int ppFencesSize = ppFences is null ? 0 : ppFences.Length;
                    int pFenceValuesSize = pFenceValues is null ? 0 : pFenceValues.Length;

                    if (ppFencesSize != pFenceValuesSize)
                        throw new ArgumentException();
                }

                HANDLE __hEvent_native;

                if (hEvent is not null)
                {
                    hEvent.DangerousAddRef(ref hEvent_addRefd);
                    __hEvent_native = (HANDLE)hEvent.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hEvent));
                }

                @this.SetEventOnMultipleFenceCompletion(ppFences, pFenceValues, (uint)(pFenceValues is null ? (ppFences is null ? 0 : ppFences.Length) : (pFenceValues is null ? 0 : pFenceValues.Length)), Flags, __hEvent_native);
            }
            finally
            {
                if (hEvent_addRefd)
                    hEvent!.DangerousRelease();
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void SetResidencyPriority(this ID3D12Device3 @this, ID3D12Pageable[]? ppObjects, ReadOnlySpan<D3D12_RESIDENCY_PRIORITY> pPriorities)
        {
            fixed (D3D12_RESIDENCY_PRIORITY* pPriorities2 = &pPriorities.GetPinnableReference())
            {
                if (ppObjects is not null && !pPriorities.IsEmpty)
                {
                    int ppObjectsSize = ppObjects is null ? 0 : ppObjects.Length;

                    if (ppObjectsSize != pPriorities.Length)
                        throw new ArgumentException();
                }

                @this.SetResidencyPriority((uint)(pPriorities.IsEmpty ? (ppObjects is null ? 0 : ppObjects.Length) : pPriorities.Length), ppObjects, pPriorities2);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void CreatePipelineState<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, in D3D12_PIPELINE_STATE_STREAM_DESC pDesc, out T? ppPipelineState) where T : class
        {
            void* ppPipelineState2 = null;

            try
            {
                fixed (D3D12_PIPELINE_STATE_STREAM_DESC* pDesc2 = &pDesc)
                {
                    Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                    @this.CreatePipelineState(pDesc2, &riid, out ppPipelineState2);
                    ppPipelineState = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppPipelineState2);
                }
            }
            finally
            {
                if (ppPipelineState2 != null)
                    Marshal.Release((nint)ppPipelineState2);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void OpenExistingHeapFromAddress<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, void* pAddress, out T? ppvHeap) where T : class
        {
            void* pvHeap = null;

            try
            {
                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.OpenExistingHeapFromAddress(pAddress, &riid, out pvHeap);
                ppvHeap = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)pvHeap);
            }
            finally
            {
                if (pvHeap != null)
                    Marshal.Release((nint)pvHeap);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void OpenExistingHeapFromFileMapping<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicFields)]T>(this ID3D12Device3 @this, SafeHandle hFileMapping, out T? ppvHeap) where T : class
        {
            bool hFileMapping_addRefd = false;
            void* ppvHeap2 = null;

            try
            {
                HANDLE __hFileMapping_native;

                if (hFileMapping is not null)
                {
                    hFileMapping.DangerousAddRef(ref hFileMapping_addRefd);
                    __hFileMapping_native = (HANDLE)hFileMapping.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hFileMapping));
                }

                Guid riid = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.OpenExistingHeapFromFileMapping(__hFileMapping_native, &riid, out ppvHeap2);
                ppvHeap = (T?)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvHeap2);
            }
            finally
            {
                if (hFileMapping_addRefd)
                    hFileMapping!.DangerousRelease();

                if (ppvHeap2 != null)
                    Marshal.Release((nint)ppvHeap2);
            }
        }

        [OverloadResolutionPriority(1)]
        internal static void EnqueueMakeResident(this ID3D12Device3 @this, D3D12_RESIDENCY_FLAGS Flags, ID3D12Pageable[]? ppObjects, ID3D12Fence? pFenceToSignal, ulong FenceValueToSignal)
        {
            @this.EnqueueMakeResident(Flags, (uint)(ppObjects is null ? 0 : ppObjects.Length), ppObjects, pFenceToSignal, FenceValueToSignal);
        }
    }
}
