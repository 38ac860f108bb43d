/*
 * Combinable bits: NONE | ALLOW_UNORDERED_ACCESS equals 0x4, since NONE is zero.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Flags]
internal enum D3D12_RESOURCE_FLAGS : int
{
    D3D12_RESOURCE_FLAG_NONE = 0,

    D3D12_RESOURCE_FLAG_ALLOW_UNORDERED_ACCESS = 0x4,
}
