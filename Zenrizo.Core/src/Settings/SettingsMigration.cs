using Newtonsoft.Json.Linq;

namespace Zenrizo.Core.Settings;

/// <summary>
/// Upgrades the raw settings document, before any typed read, from its schema stamp to
/// <see cref="SettingsValidator.CurrentSchemaVersion"/>.
/// </summary>
internal static class SettingsMigration
{
    /// <summary>
    /// Stamps a document older than this build with the current schema version and changes nothing
    /// else. A current or newer stamp is passed through unchanged; unknown members are ignored when
    /// it is read.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">The stamp is negative.</exception>
    internal static SettingsMigrationResult Migrate(JObject document, int stamp)
    {
        ArgumentNullException.ThrowIfNull(document);
        ArgumentOutOfRangeException.ThrowIfNegative(stamp);
        if (stamp >= SettingsValidator.CurrentSchemaVersion)
        {
            return new SettingsMigrationResult(document, false);
        }

        // No earlier schema changed the document's shape: older documents only gain the stamp,
        // and the shape and range repairs that follow bring each value up to date.
        document["schemaVersion"] = SettingsValidator.CurrentSchemaVersion;
        return new SettingsMigrationResult(document, true);
    }
}
