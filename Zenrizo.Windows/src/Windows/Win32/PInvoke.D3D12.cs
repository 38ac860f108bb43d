/*
 * Imports two d3d12.dll entry points, for device creation and root signature serialization. Both
 * return the HRESULT instead of throwing.
 */
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct3D;
using Windows.Win32.Graphics.Direct3D12;

namespace Windows.Win32;

internal static unsafe partial class PInvoke
{
    /// <summary>
    /// A null adapter selects the default adapter, and riid names the interface returned in
    /// ppDevice.
    /// </summary>
    [DllImport("d3d12.dll", ExactSpelling = true)]
    internal static extern HRESULT D3D12CreateDevice([MarshalAs(UnmanagedType.IUnknown)] object? pAdapter, D3D_FEATURE_LEVEL MinimumFeatureLevel, Guid* riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppDevice);

    [DllImport("d3d12.dll", ExactSpelling = true)]
    internal static extern HRESULT D3D12SerializeRootSignature(D3D12_ROOT_SIGNATURE_DESC* pRootSignature, D3D_ROOT_SIGNATURE_VERSION Version, out ID3DBlob ppBlob, out ID3DBlob ppErrorBlob);
}
