/*
 * Describes one meta command parameter; Name is a raw string pointer, not owned by this struct.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_META_COMMAND_PARAMETER_DESC
{
    internal PCWSTR Name;

    internal D3D12_META_COMMAND_PARAMETER_TYPE Type;

    internal D3D12_META_COMMAND_PARAMETER_FLAGS Flags;

    internal D3D12_RESOURCE_STATES RequiredResourceState;

    internal uint StructureOffset;
}
