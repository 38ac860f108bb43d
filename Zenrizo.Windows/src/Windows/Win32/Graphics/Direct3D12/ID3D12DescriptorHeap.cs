/*
 * Exposes a Direct3D 12 descriptor heap to managed code as a COM import that is called strictly by
 * vtable slot. The inherited object and device-child members are repeated first, and the heap's
 * own three queries follow in native order. Each of those three queries returns a struct by value
 * on the native side. So each one takes caller-supplied storage as __retVal and returns a pointer
 * to the filled result.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("8EFB471D-616C-4F49-90F7-127BB763FA51")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12DescriptorHeap : ID3D12Pageable
{
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    new unsafe void GetDevice(global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvDevice);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe D3D12_DESCRIPTOR_HEAP_DESC* GetDesc_StructReturn(D3D12_DESCRIPTOR_HEAP_DESC* __retVal);

    /// <summary>
    /// Descriptor n of the heap sits at this start handle plus n times the device's increment size
    /// for the heap type. With an increment of 32, descriptor 3 lies 96 bytes past the start.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe D3D12_CPU_DESCRIPTOR_HANDLE* GetCPUDescriptorHandleForHeapStart_StructReturn(D3D12_CPU_DESCRIPTOR_HANDLE* __retVal);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe D3D12_GPU_DESCRIPTOR_HANDLE* GetGPUDescriptorHandleForHeapStart_StructReturn(D3D12_GPU_DESCRIPTOR_HANDLE* __retVal);
}
