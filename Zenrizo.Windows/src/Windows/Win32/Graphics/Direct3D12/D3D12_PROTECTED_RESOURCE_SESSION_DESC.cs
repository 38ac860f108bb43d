/*
 * Protected session settings: a node mask plus session flags.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_PROTECTED_RESOURCE_SESSION_DESC
{
    internal uint NodeMask;

    internal D3D12_PROTECTED_RESOURCE_SESSION_FLAGS Flags;
}
