/*
 * Returned by IDXGIAdapter1.GetDesc1. It has the same fields as DXGI_ADAPTER_DESC in the same
 * order, plus a trailing Flags field, so the shared prefix lines up.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Dxgi;

internal struct DXGI_ADAPTER_DESC1
{
    internal __char_128 Description;

    internal uint VendorId;

    internal uint DeviceId;

    internal uint SubSysId;

    internal uint Revision;

    internal nuint DedicatedVideoMemory;

    internal nuint DedicatedSystemMemory;

    internal nuint SharedSystemMemory;

    internal LUID AdapterLuid;

    internal DXGI_ADAPTER_FLAG Flags;
}
