namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Opaque native ID3D12Resource: only the vtable pointer, so barrier unions can carry the
/// resource as a raw pointer with no managed reference or AddRef.
/// </summary>
internal struct ID3D12Resource_unmanaged
{
    private unsafe void** lpVtbl;
}
