using Newtonsoft.Json.Linq;

namespace Zenrizo.Core.Settings;

/// <summary>
/// Upgrades the raw settings document, before any typed read, from its schema stamp to
/// <see cref="SettingsValidator.CurrentSchemaVersion"/>.
/// </summary>
internal static class SettingsMigration
{
    /// <summary>
    /// Runs every step after <paramref name="stamp"/> and writes the new stamp. A stamp newer than
    /// this build is passed through unchanged; unknown members are ignored when it is read.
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

        if (stamp < 1)
        {
            SplitMirror(document);
        }

        document["schemaVersion"] = SettingsValidator.CurrentSchemaVersion;
        return new SettingsMigrationResult(document, true);
    }

    /// <summary>
    /// 0 to 1: before the output had its own mirror switch, preview.mirror flipped both the preview
    /// and the output. Copying it to output.mirror keeps what the output showed; a document that
    /// already names output.mirror keeps its own value.
    /// </summary>
    private static void SplitMirror(JObject document)
    {
        if ((document["preview"] as JObject)?["mirror"] is not JValue { Type: JTokenType.Boolean } mirror)
        {
            return;
        }

        JToken? output = document["output"];
        if (output is null || output.Type == JTokenType.Null)
        {
            output = new JObject();
            document["output"] = output;
        }
        // A malformed output section is left for the shape repair that follows.
        if (output is JObject section && section["mirror"] is null)
        {
            section["mirror"] = mirror.DeepClone();
        }
    }
}
