using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_INDIRECT_ARGUMENT_DESC
{
    internal D3D12_INDIRECT_ARGUMENT_TYPE Type;
    internal _Anonymous_e__Union Anonymous;
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    [StructLayout(LayoutKind.Explicit)]
    internal struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal D3D12_INDIRECT_ARGUMENT_DESC._Anonymous_e__Union._VertexBuffer_e__Struct VertexBuffer;
        [FieldOffset(0)]
        internal D3D12_INDIRECT_ARGUMENT_DESC._Anonymous_e__Union._Constant_e__Struct Constant;
        [FieldOffset(0)]
        internal D3D12_INDIRECT_ARGUMENT_DESC._Anonymous_e__Union._ConstantBufferView_e__Struct ConstantBufferView;
        [FieldOffset(0)]
        internal D3D12_INDIRECT_ARGUMENT_DESC._Anonymous_e__Union._ShaderResourceView_e__Struct ShaderResourceView;
        [FieldOffset(0)]
        internal D3D12_INDIRECT_ARGUMENT_DESC._Anonymous_e__Union._UnorderedAccessView_e__Struct UnorderedAccessView;
        [FieldOffset(0)]
        internal D3D12_INDIRECT_ARGUMENT_DESC._Anonymous_e__Union._IncrementingConstant_e__Struct IncrementingConstant;
        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
        internal struct _ConstantBufferView_e__Struct
        {
            internal uint RootParameterIndex;
        }
        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
        internal struct _Constant_e__Struct
        {
            internal uint RootParameterIndex;
            internal uint DestOffsetIn32BitValues;
            internal uint Num32BitValuesToSet;
        }
        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
        internal struct _IncrementingConstant_e__Struct
        {
            internal uint RootParameterIndex;
            internal uint DestOffsetIn32BitValues;
        }
        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
        internal struct _ShaderResourceView_e__Struct
        {
            internal uint RootParameterIndex;
        }
        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
        internal struct _UnorderedAccessView_e__Struct
        {
            internal uint RootParameterIndex;
        }
        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
        internal struct _VertexBuffer_e__Struct
        {
            internal uint Slot;
        }
    }
}
