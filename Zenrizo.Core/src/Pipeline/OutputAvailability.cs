namespace Zenrizo.Core.Pipeline;

internal enum OutputAvailability
{
    Available,
    /// <summary>The operating system cannot host this backend.</summary>
    Unsupported,
    /// <summary>The backend's component is not installed or registered.</summary>
    Missing,
    /// <summary>A registration exists but points at another build.</summary>
    Stale
}
