/*
 * Present flags as a uint bitmask with no named bits declared.
 */
namespace Windows.Win32.Graphics.Dxgi;

[global::System.Flags]
internal enum DXGI_PRESENT : uint
{
}
