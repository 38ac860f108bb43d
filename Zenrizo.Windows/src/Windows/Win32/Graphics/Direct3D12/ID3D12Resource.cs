/*
 * COM view of a GPU resource. After the restated base slots it adds CPU access through Map, Unmap
 * and the subresource copy calls, then queries for its description, GPU address and heap. CPU
 * access through the returned pointer must sit between Map and Unmap.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("696442BE-A72E-4059-BC79-5B5C98040FAD")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12Resource : ID3D12Pageable
{
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    new unsafe void GetDevice(global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvDevice);

    /// <summary>
    /// pReadRange names the bytes the CPU will read (null means all of them); the pointer written to
    /// ppData stays valid until the matching Unmap.
    /// </summary>
    unsafe void Map(uint Subresource, [global::System.Runtime.InteropServices.Optional] D3D12_RANGE* pReadRange, [global::System.Runtime.InteropServices.Optional] void** ppData);

    /// <summary>
    /// pWrittenRange names the bytes the CPU changed: null means the whole subresource, and a range
    /// with equal begin and end means none. Each Map call needs its own Unmap.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void Unmap(uint Subresource, [global::System.Runtime.InteropServices.Optional] D3D12_RANGE* pWrittenRange);

    /// <summary>
    /// Struct return through caller storage: pass a D3D12_RESOURCE_DESC pointer and the same
    /// pointer comes back filled.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe D3D12_RESOURCE_DESC* GetDesc_StructReturn(D3D12_RESOURCE_DESC* __retVal);

    /// <summary>
    /// PreserveSig: the native method returns the address itself; buffers only, 0 for textures.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    ulong GetGPUVirtualAddress();

    /// <summary>
    /// CPU-side copy into a subresource. A null pDstBox means the whole subresource, and the
    /// pitches give the byte stride between source rows and between depth slices.
    /// </summary>
    unsafe void WriteToSubresource(uint DstSubresource, [global::System.Runtime.InteropServices.Optional] D3D12_BOX* pDstBox, void* pSrcData, uint SrcRowPitch, uint SrcDepthPitch);

    /// <summary>
    /// The mirror of WriteToSubresource: the pitches describe the destination buffer, and a null
    /// pSrcBox reads the whole subresource.
    /// </summary>
    unsafe void ReadFromSubresource(void* pDstData, uint DstRowPitch, uint DstDepthPitch, uint SrcSubresource, [global::System.Runtime.InteropServices.Optional] D3D12_BOX* pSrcBox);

    /// <summary>
    /// Either output may be null to skip it.
    /// </summary>
    unsafe void GetHeapProperties([global::System.Runtime.InteropServices.Optional] D3D12_HEAP_PROPERTIES* pHeapProperties, [global::System.Runtime.InteropServices.Optional] D3D12_HEAP_FLAGS* pHeapFlags);
}
