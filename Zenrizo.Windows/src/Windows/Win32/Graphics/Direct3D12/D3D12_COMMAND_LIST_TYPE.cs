/*
 * Only DIRECT (0) is named; other list types need an integer cast.
 */
namespace Windows.Win32.Graphics.Direct3D12;

internal enum D3D12_COMMAND_LIST_TYPE : int
{
    D3D12_COMMAND_LIST_TYPE_DIRECT = 0,
}
