namespace Windows.Win32.Graphics.Dxgi;

/// <summary>
/// The raw IDXGIOutput object as a struct, for IDXGIOutput** out-parameters that are not
/// marshalled.
/// </summary>
internal struct IDXGIOutput_unmanaged
{
    private unsafe void** lpVtbl;
}
