/*
 * Pointer to a cached pipeline blob and its length in bytes, handed back to Direct3D 12.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_CACHED_PIPELINE_STATE
{
    internal unsafe void* pCachedBlob;

    internal nuint CachedBlobSizeInBytes;
}
