/*
 * COM interface for a command queue: callers submit closed command lists, order them against GPU
 * work with fence Signal and Wait, and read clock data. Methods map to vtable slots in declaration
 * order, so base members come first and nothing may be reordered. PreserveSig members return their
 * native value as is; the others throw on a failing HRESULT.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("0EC870A6-5D7E-4C22-8CFC-5BAAE07616ED")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12CommandQueue : ID3D12Pageable
{
    /// <summary>
    /// Inherited slots redeclared so the queue's own methods start at the correct vtable position.
    /// </summary>
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    new unsafe void GetDevice(global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvDevice);

    /// <summary>
    /// Maps tiles of pResource to pHeap: NumResourceRegions sizes the coordinate and region arrays,
    /// NumRanges sizes the three range arrays, and the optional pointers may be null.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void UpdateTileMappings(ID3D12Resource pResource, uint NumResourceRegions, [global::System.Runtime.InteropServices.Optional] D3D12_TILED_RESOURCE_COORDINATE* pResourceRegionStartCoordinates, [global::System.Runtime.InteropServices.Optional] D3D12_TILE_REGION_SIZE* pResourceRegionSizes, [global::System.Runtime.InteropServices.Optional] ID3D12Heap pHeap, uint NumRanges, [global::System.Runtime.InteropServices.Optional] D3D12_TILE_RANGE_FLAGS* pRangeFlags, [global::System.Runtime.InteropServices.Optional] uint* pHeapRangeStartOffsets, [global::System.Runtime.InteropServices.Optional] uint* pRangeTileCounts, D3D12_TILE_MAPPING_FLAGS Flags);

    /// <summary>
    /// Copies the tile mapping of one region from pSrcResource to pDstResource; each pointer
    /// references a single struct.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void CopyTileMappings(ID3D12Resource pDstResource, D3D12_TILED_RESOURCE_COORDINATE* pDstRegionStartCoordinate, ID3D12Resource pSrcResource, D3D12_TILED_RESOURCE_COORDINATE* pSrcRegionStartCoordinate, D3D12_TILE_REGION_SIZE* pRegionSize, D3D12_TILE_MAPPING_FLAGS Flags);

    /// <summary>
    /// Returns void natively; the lists must be closed. SizeParamIndex = 0 takes NumCommandLists entries.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ExecuteCommandLists(uint NumCommandLists, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] ID3D12CommandList[] ppCommandLists);

    /// <summary>
    /// SetMarker, BeginEvent and EndEvent annotate the queue for tools; each BeginEvent needs a
    /// matching EndEvent.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void SetMarker(uint Metadata, [global::System.Runtime.InteropServices.Optional] void* pData, uint Size);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void BeginEvent(uint Metadata, [global::System.Runtime.InteropServices.Optional] void* pData, uint Size);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void EndEvent();

    /// <summary>
    /// Queues a GPU-side write of Value to pFence after all work submitted before it.
    /// </summary>
    void Signal(ID3D12Fence pFence, ulong Value);

    /// <summary>
    /// Makes the GPU queue wait until pFence reaches Value; the calling thread does not block.
    /// </summary>
    void Wait(ID3D12Fence pFence, ulong Value);

    /// <summary>
    /// Reports GPU timestamp ticks per second, used to turn timestamp differences into time.
    /// </summary>
    void GetTimestampFrequency(out ulong pFrequency);

    /// <summary>
    /// Samples GPU and CPU timestamps together so the two clocks can be related.
    /// </summary>
    void GetClockCalibration(out ulong pGpuTimestamp, out ulong pCpuTimestamp);

    /// <summary>
    /// The native struct return becomes a hidden pointer: pass storage in __retVal and read the
    /// description from it.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe D3D12_COMMAND_QUEUE_DESC* GetDesc_StructReturn(D3D12_COMMAND_QUEUE_DESC* __retVal);
}
