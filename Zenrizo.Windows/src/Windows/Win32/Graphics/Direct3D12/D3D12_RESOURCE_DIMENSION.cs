/*
 * Only BUFFER (1) is named; texture dimensions need integer casts.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal enum D3D12_RESOURCE_DIMENSION : int
{
    D3D12_RESOURCE_DIMENSION_BUFFER = 1,
}
