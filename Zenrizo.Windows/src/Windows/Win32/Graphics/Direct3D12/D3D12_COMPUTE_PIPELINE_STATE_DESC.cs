/*
 * Settings for a compute pipeline: root signature, compute shader bytecode, node mask, an optional
 * cached blob and flags.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_COMPUTE_PIPELINE_STATE_DESC
{
    internal ID3D12RootSignature pRootSignature;

    internal D3D12_SHADER_BYTECODE CS;

    internal uint NodeMask;

    internal D3D12_CACHED_PIPELINE_STATE CachedPSO;

    internal D3D12_PIPELINE_STATE_FLAGS Flags;
}
