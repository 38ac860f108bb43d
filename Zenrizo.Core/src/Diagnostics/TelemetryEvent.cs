using Newtonsoft.Json;

namespace Zenrizo.Core.Diagnostics;

// Structured diagnostics logged as Information events. The text message is
// the event type followed by its fields serialized as JSON.
//
// System.Text.Json is deliberately not used here: the codebase serializes
// through Newtonsoft under SettingsSerializer.CreateExportSettings(), and a
// second serializer with different defaults (casing, null/enum handling)
// would yield two JSON dialects in the same log.
internal sealed class TelemetryEvent
{
    private static readonly JsonSerializerSettings TextSettings =
        Settings.SettingsSerializer.CreateExportSettings();

    internal TelemetryEvent(
        string type,
        object? fields,
        bool includeInTextLog)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(type);
        Type = type;
        Fields = fields;
        IncludeInTextLog = includeInTextLog;
    }

    internal string Type { get; }
    internal object? Fields { get; }
    internal bool IncludeInTextLog { get; }

    /// <summary>
    /// Formatting runs inside the logger, so serialization failures are turned into text instead of
    /// escaping into the log call.
    /// </summary>
    public override string ToString()
    {
        if (Fields is null)
        {
            return "telemetry " + Type;
        }

        try
        {
            return "telemetry " + Type + " " +
                JsonConvert.SerializeObject(Fields, TextSettings);
        }
        catch (Exception ex) when (
            ex is JsonException or InvalidOperationException or NotSupportedException)
        {
            return "telemetry " + Type + " (fields not serializable: " +
                ex.GetType().Name + ")";
        }
    }
}
