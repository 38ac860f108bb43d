/*
 * Extension that logs a telemetry event at Information level under a fixed event ID, wrapping type
 * and fields in a TelemetryEvent whose ToString supplies the message.
 */
using Microsoft.Extensions.Logging;

namespace Zenrizo.Core.Diagnostics;

internal static class TelemetryLog
{
    internal static readonly EventId EventId = new(9100, "Telemetry");

    internal static void Telemetry(
        this ILogger logger,
        string type,
        object? fields = null,
        bool includeInTextLog = true)
    {
        ArgumentNullException.ThrowIfNull(logger);
        // Returns before building the event when Information is disabled.
        if (!logger.IsEnabled(LogLevel.Information)) return;

        logger.Log(
            LogLevel.Information,
            EventId,
            state: new TelemetryEvent(type, fields, includeInTextLog),
            exception: null,
            formatter: static (state, _) => state.ToString());
    }
}
