/*
 * Opacity micromap formats, declared empty; values are integer casts.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal enum D3D12_RAYTRACING_OPACITY_MICROMAP_FORMAT : int
{
}
