/*
 * Declares the format code as an int enum with no named members.
 */
namespace Windows.Win32.Graphics.Dxgi.Common;

internal enum DXGI_FORMAT
{
}
