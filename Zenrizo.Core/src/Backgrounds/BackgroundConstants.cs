/*
 * Shared fixed limits: a two-second media grace period, 64 MiB and 8192-pixel photo caps, and 64
 * outstanding leases.
 */
namespace Zenrizo.Core.Backgrounds;

internal static class BackgroundConstants
{
    internal static readonly TimeSpan MediaGracePeriod = TimeSpan.FromSeconds(2);
    internal const long MaximumPhotoBytes = 64L * 1024 * 1024;
    internal const int MaximumPhotoDimension = 8192;
    internal const int MaximumOutstandingLeases = 64;
}
