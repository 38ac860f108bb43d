/*
 * Declares no members, so topologies are cast from raw integers.
 */
namespace Windows.Win32.Graphics.Direct3D;

internal enum D3D_PRIMITIVE_TOPOLOGY
{
}
