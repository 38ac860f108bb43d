/*
 * Checks that SettingsSerializer migrates and repairs old documents. It must fall back to defaults
 * on corrupt JSON and reload a saved document with no changes. It also checks the rules
 * GlobalShortcut applies to a shortcut chord.
 */
using Xunit;
using Microsoft.Extensions.Logging;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Settings;

namespace Zenrizo.Tests;

public sealed class SettingsTests
{
    [Fact]
    public void OldDocumentIsMigratedAndRepaired()
    {
        // The document is at schema version 0, gives blurStrength a value of 250 and gives
        // videoLoop a string instead of a boolean.
        SettingsLoadResult load = SettingsSerializer.Deserialize("""
            { "schemaVersion": 0,
              "background": { "blurStrength": 250, "videoLoop": "yes" } }
            """);

        Assert.Null(load.Error);
        Assert.Equal(ErrorCode.SettingsMigrated, load.MigrationNote?.Code);
        Assert.Equal(SettingsValidator.CurrentSchemaVersion, load.Settings.SchemaVersion);
        // Each warning names the setting it repaired, and they come in this order.
        Assert.Equal(["background.videoLoop", "background.blurStrength"], load.Warnings.Select(w => w.Key));
        Assert.Equal(250, load.Warnings[1].RejectedValue);
        // The rejected 250 is kept in the warning, while the setting itself now reads 50.
        Assert.Equal(50, load.Settings.Background.BlurStrength);
        Assert.True(load.Settings.Background.VideoLoop);
    }

    [Fact]
    public void CorruptJsonGivesDefaults()
    {
        SettingsLoadResult load = SettingsSerializer.Deserialize("{ \"camera\": ");

        Assert.Equal(ErrorCode.SettingsCorrupt, load.Error?.Code);
        // Comparing serialized forms checks every default field without needing equality on
        // AppSettings.
        Assert.Equal(SettingsSerializer.Serialize(new AppSettings()), SettingsSerializer.Serialize(load.Settings));
    }

    [Fact]
    public void SavedDocumentLoadsBackEqual()
    {
        AppSettings settings = new()
        {
            Output = new() { Mirror = true },
            Background = new() { Mode = BackgroundMode.Solid, SolidColour = "#102030" },
            Processing = new() { AdapterIndex = 1 },
            Framing = new() { Crop = new() { X = 10, Y = 20, Width = 640, Height = 360 } },
            Presets = [new() { Background = new() { Mode = BackgroundMode.Blurred, BlurStrength = 80 } }],
            RecentMedia = ["clip.mp4"],
            Shortcuts = new() { ToggleRecordingPause = "Ctrl+Shift+F5" },
            Logging = new() { Level = LogLevel.Debug },
        };
        // Each section is set to a non-default value, so a field the serializer dropped would
        // change the JSON.
        string json = SettingsSerializer.Serialize(settings);

        SettingsLoadResult load = SettingsSerializer.Deserialize(json);

        Assert.Empty(load.Warnings);
        Assert.Null(load.Error);
        Assert.Null(load.MigrationNote);
        // Reserializing the loaded settings must reproduce the saved JSON exactly, with no
        // warnings, error or migration note.
        Assert.Equal(json, SettingsSerializer.Serialize(load.Settings));
    }

    [Fact]
    public void ChordNeedsAModifierAndOneKey()
    {
        ShortcutChord chord = default;
        // A key with no modifier is rejected.
        Assert.False(GlobalShortcut.TryParse("R", ref chord));
        Assert.True(GlobalShortcut.TryParse("Ctrl+Shift+F5", ref chord));
        Assert.Equal(new ShortcutChord(ShortcutModifiers.Control | ShortcutModifiers.Shift, "F5"), chord);
        // Modifier names are matched case-insensitively with spaces around the plus signs, and the
        // key is upper-cased to R.
        Assert.True(GlobalShortcut.TryParse("alt + r", ref chord));
        Assert.Equal(new ShortcutChord(ShortcutModifiers.Alt, "R"), chord);
    }
}
