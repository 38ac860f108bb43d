/*
 * Output description whose DeviceName is an inline 32-char buffer; its ToString stops at the first
 * NUL. Field order must match the native struct.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dxgi.Common;
using Windows.Win32.Graphics.Gdi;

namespace Windows.Win32.Graphics.Dxgi;

internal struct DXGI_OUTPUT_DESC
{
    internal __char_32 DeviceName;

    internal RECT DesktopCoordinates;

    internal BOOL AttachedToDesktop;

    internal DXGI_MODE_ROTATION Rotation;

    internal HMONITOR Monitor;
}
