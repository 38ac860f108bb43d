/*
 * Window-association flags for MakeWindowAssociation, a uint bitmask with no named bits.
 */
namespace Windows.Win32.Graphics.Dxgi;

[global::System.Flags]
internal enum DXGI_MWA_FLAGS : uint
{
}
