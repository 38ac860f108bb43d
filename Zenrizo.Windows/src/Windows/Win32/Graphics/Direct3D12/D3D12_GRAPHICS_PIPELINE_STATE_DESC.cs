using System;
using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_GRAPHICS_PIPELINE_STATE_DESC
{
    internal ID3D12RootSignature pRootSignature;
    internal D3D12_SHADER_BYTECODE VS;
    internal D3D12_SHADER_BYTECODE PS;
    internal D3D12_SHADER_BYTECODE DS;
    internal D3D12_SHADER_BYTECODE HS;
    internal D3D12_SHADER_BYTECODE GS;
    internal D3D12_STREAM_OUTPUT_DESC StreamOutput;
    internal D3D12_BLEND_DESC BlendState;
    internal uint SampleMask;
    internal D3D12_RASTERIZER_DESC RasterizerState;
    internal D3D12_DEPTH_STENCIL_DESC DepthStencilState;
    internal D3D12_INPUT_LAYOUT_DESC InputLayout;
    internal D3D12_INDEX_BUFFER_STRIP_CUT_VALUE IBStripCutValue;
    internal D3D12_PRIMITIVE_TOPOLOGY_TYPE PrimitiveTopologyType;
    internal uint NumRenderTargets;
    internal Windows.Win32.Graphics.Dxgi.Common.__DXGI_FORMAT_8 RTVFormats;
    internal Windows.Win32.Graphics.Dxgi.Common.DXGI_FORMAT DSVFormat;
    internal Windows.Win32.Graphics.Dxgi.Common.DXGI_SAMPLE_DESC SampleDesc;
    internal uint NodeMask;
    internal D3D12_CACHED_PIPELINE_STATE CachedPSO;
    internal D3D12_PIPELINE_STATE_FLAGS Flags;
}
