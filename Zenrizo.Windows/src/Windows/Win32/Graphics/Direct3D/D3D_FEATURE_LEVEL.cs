/*
 * Names only level 11_0; any other level must be cast from an integer.
 */
namespace Windows.Win32.Graphics.Direct3D;

internal enum D3D_FEATURE_LEVEL
{
    D3D_FEATURE_LEVEL_11_0 = 0xB000,
}
