namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Implemented by the application; the runtime calls it when a tracked object's lifetime state changes.
/// </summary>
[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("E667AF9F-CD56-4F46-83CE-032E595D70A8")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12LifetimeOwner
{
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void LifetimeStateUpdated(D3D12_LIFETIME_STATE NewState);
}
