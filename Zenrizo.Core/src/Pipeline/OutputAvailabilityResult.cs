using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Core.Pipeline;

/// <summary>Whether a publication backend can accept a regular start request.</summary>
internal sealed record OutputAvailabilityResult
{
    /// <summary>Creates an available or unavailable result.</summary>
    internal OutputAvailabilityResult(OutputAvailability availability, ZenrizoError? error = null)
    {
        // Casting an arbitrary integer to OutputAvailability compiles, so undefined values are
        // rejected here before they can be stored.
        if (!Enum.IsDefined(availability))
        {
            throw new ArgumentOutOfRangeException(nameof(availability));
        }

        // Available must carry no error and every other availability must carry one, so callers
        // can read Error whenever Availability is not Available.
        if ((availability == OutputAvailability.Available) != (error is null))
        {
            throw new ArgumentException("Only an unavailable backend carries an error.", nameof(error));
        }

        Availability = availability;
        Error = error;
    }

    /// <summary>The backend state; installation absence and registration stay distinct.</summary>
    internal OutputAvailability Availability { get; }

    /// <summary>The installation or registration error when this is not available.</summary>
    internal ZenrizoError? Error { get; }
}
