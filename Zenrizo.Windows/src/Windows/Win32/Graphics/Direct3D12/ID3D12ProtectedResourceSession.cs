/*
 * Adds the session's description to the protected-session view. Every inherited slot, including
 * the two session calls, is restated in base order because interop lays out the vtable only from
 * this interface's own declarations.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("6CD696F4-F289-40CC-8091-5A6C0A099C3D")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12ProtectedResourceSession : ID3D12ProtectedSession
{
    new unsafe void GetPrivateData(global::System.Guid* guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateData(global::System.Guid* guid, uint DataSize, [global::System.Runtime.InteropServices.Optional] void* pData);

    new unsafe void SetPrivateDataInterface(global::System.Guid* guid, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pData);

    new void SetName(Windows.Win32.Foundation.PCWSTR Name);

    new unsafe void GetDevice(global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppvDevice);

    /// <summary>
    /// Same slots as in the base interface. Moving them would shift GetDesc_StructReturn to the
    /// wrong vtable entry.
    /// </summary>
    new unsafe void GetStatusFence(global::System.Guid* riid, [global::System.Runtime.InteropServices.Optional] out void* ppFence);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    new D3D12_PROTECTED_SESSION_STATUS GetSessionStatus();

    /// <summary>
    /// The caller supplies storage for the struct and gets that same pointer back, the usual way a
    /// COM method returning a struct is called.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe D3D12_PROTECTED_RESOURCE_SESSION_DESC* GetDesc_StructReturn(D3D12_PROTECTED_RESOURCE_SESSION_DESC* __retVal);
}
