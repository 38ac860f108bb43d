/*
 * Raw subobject stream pointer plus its size; this struct owns nothing.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_PIPELINE_STATE_STREAM_DESC
{
    internal nuint SizeInBytes;

    internal unsafe void* pPipelineStateSubobjectStream;
}
