/*
 * Match mode type for the Compare method's MatchType parameter.
 */
namespace Windows.Win32.Media.MediaFoundation;

internal enum MF_ATTRIBUTES_MATCH_TYPE
{
}
