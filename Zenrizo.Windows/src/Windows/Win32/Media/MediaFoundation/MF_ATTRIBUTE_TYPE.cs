/*
 * Value type written through GetItemType's output pointer.
 */
namespace Windows.Win32.Media.MediaFoundation;

internal enum MF_ATTRIBUTE_TYPE
{
}
