/*
 * Swap-chain scaling mode, an int enum with no named members declared.
 */
namespace Windows.Win32.Graphics.Dxgi;

internal enum DXGI_SCALING
{
}
