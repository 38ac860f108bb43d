/*
 * A uint bitmask of adapter flags; only the software-adapter bit, value 2, is named.
 */
namespace Windows.Win32.Graphics.Dxgi;

[global::System.Flags]
internal enum DXGI_ADAPTER_FLAG : uint
{
    DXGI_ADAPTER_FLAG_SOFTWARE = 2,
}
