/*
 * Debug-layer message categories, declared empty; values pass through unchanged.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal enum D3D12_MESSAGE_CATEGORY : int
{
}
