using Newtonsoft.Json.Linq;

namespace Zenrizo.Core.Settings;

/// <summary>The raw document at the current schema, and whether any step changed it.</summary>
internal sealed record SettingsMigrationResult(JObject Document, bool WasMigrated);
