using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Core.Settings;

/// <summary>
/// A loaded settings document: the repaired settings, every rejected value, the corrupt error (the
/// settings are then the defaults) and the informational note when the document was migrated.
/// </summary>
internal sealed record SettingsLoadResult(
    AppSettings Settings,
    IReadOnlyList<SettingsWarning> Warnings,
    ZenrizoError? Error,
    ZenrizoError? MigrationNote);
