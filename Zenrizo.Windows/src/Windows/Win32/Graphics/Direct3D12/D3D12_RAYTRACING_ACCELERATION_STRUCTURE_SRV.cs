/*
 * Acceleration structure view holding only its 64-bit GPU address Location.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_RAYTRACING_ACCELERATION_STRUCTURE_SRV
{
    internal ulong Location;
}
