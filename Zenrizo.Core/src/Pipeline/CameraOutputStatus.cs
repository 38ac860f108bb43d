using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Core.Pipeline;

/// <summary>One authoritative result of publishing a composed frame as a camera.</summary>
internal sealed record CameraOutputStatus
{
    /// <summary>Creates a success or an error result.</summary>
    internal CameraOutputStatus(CameraOutputStatusKind kind, ZenrizoError? error = null)
    {
        // Enum.IsDefined rejects values cast from out-of-range integers, so Kind always names a
        // declared status.
        if (!Enum.IsDefined(kind))
        {
            throw new ArgumentOutOfRangeException(nameof(kind));
        }

        // The error must be present exactly when the kind is Error; a success with an error, or an
        // error without one, is rejected.
        if ((kind == CameraOutputStatusKind.Error) != (error is not null))
        {
            throw new ArgumentException("Only an error status carries an error.", nameof(error));
        }

        Kind = kind;
        Error = error;
    }

    /// <summary>The kind of publication result.</summary>
    internal CameraOutputStatusKind Kind { get; }

    /// <summary>The publication failure when this is an error result.</summary>
    internal ZenrizoError? Error { get; }
}
