/*
 * Describes a meta command; Name is a raw string pointer this struct never frees.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct3D12;

internal struct D3D12_META_COMMAND_DESC
{
    internal global::System.Guid Id;

    internal PCWSTR Name;

    internal D3D12_GRAPHICS_STATES InitializationDirtyState;

    internal D3D12_GRAPHICS_STATES ExecutionDirtyState;
}
