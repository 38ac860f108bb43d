/*
 * Integer x and y pixel coordinates, laid out in this field order.
 */
namespace Windows.Win32.Foundation;

internal struct POINT
{
    internal int x;

    internal int y;
}
