namespace Zenrizo.Core.Settings;

/// <summary>
/// Range and inter-field checks on typed settings, run after the serializer's shape and enum repairs.
/// Each repair puts back the default and reports it as a warning with the camelCase JSON path.
/// </summary>
internal static class SettingsValidator
{
    /// <summary>The schema stamp this build writes; older stamps are upgraded by SettingsMigration.</summary>
    internal const int CurrentSchemaVersion = 1;

    /// <summary>Returns a repaired copy; the given settings are left unchanged.</summary>
    internal static SettingsValidationResult Validate(AppSettings settings)
    {
        ArgumentNullException.ThrowIfNull(settings);
        List<SettingsWarning> warnings = [];
        AppSettings result = settings.DeepClone();
        // A JSON null passes the shape repair for object and array slots, so sections and lists can
        // arrive null; the rest of the program reads them without null checks.
        result.Camera = Required(result.Camera, "camera", warnings);
        result.Output = Required(result.Output, "output", warnings);
        result.Preview = Required(result.Preview, "preview", warnings);
        result.Background = Required(result.Background, "background", warnings);
        result.Processing = Required(result.Processing, "processing", warnings);
        result.Framing = Required(result.Framing, "framing", warnings);
        result.Feed = Required(result.Feed, "feed", warnings);
        result.Presets = Required(result.Presets, "presets", warnings);
        result.RecentMedia = Required(result.RecentMedia, "recentMedia", warnings);
        result.Shortcuts = Required(result.Shortcuts, "shortcuts", warnings);
        result.Ui = Required(result.Ui, "ui", warnings);
        result.Logging = Required(result.Logging, "logging", warnings);
        result.Benchmarks = Required(result.Benchmarks, "benchmarks", warnings);

        result.Background = Background(result.Background, "background", warnings);
        for (int index = 0; index < result.Presets.Count; index++)
        {
            // A preset without a background is kept as it is.
            if (result.Presets[index]?.Background is { } background)
            {
                result.Presets[index].Background = Background(background, $"presets[{index}].background", warnings);
            }
        }

        if (result.Processing.AdapterIndex < 0)
        {
            warnings.Add(new SettingsWarning("processing.adapterIndex", result.Processing.AdapterIndex, null));
            result.Processing.AdapterIndex = null;
        }

        result.Framing.Crop = Rectangle(result.Framing.Crop, "framing.crop", warnings);
        result.Ui.WindowBounds = Rectangle(result.Ui.WindowBounds, "ui.windowBounds", warnings);

        ShortcutChord chord = default;
        if (result.Shortcuts.ToggleRecordingPause is { } text && !GlobalShortcut.TryParse(text, ref chord))
        {
            warnings.Add(new SettingsWarning("shortcuts.toggleRecordingPause", text, null));
            result.Shortcuts.ToggleRecordingPause = null;
        }

        return new SettingsValidationResult(result, warnings.AsReadOnly());
    }

    private static T Required<T>(T? value, string key, List<SettingsWarning> warnings)
        where T : class, new()
    {
        if (value is not null)
        {
            return value;
        }
        T fallback = new();
        warnings.Add(new SettingsWarning(key, null, fallback));
        return fallback;
    }

    private static BackgroundSettings Background(
        BackgroundSettings background, string key, List<SettingsWarning> warnings)
    {
        BackgroundSettings defaults = new();
        // The compositors accept blur strengths 0 to 100 only.
        if (background.BlurStrength is < 0 or > 100)
        {
            warnings.Add(new SettingsWarning(key + ".blurStrength", background.BlurStrength, defaults.BlurStrength));
            background = background with { BlurStrength = defaults.BlurStrength };
        }
        string? colour = background.SolidColour;
        if (colour is not { Length: 7 } || colour[0] != '#' || !colour.Skip(1).All(char.IsAsciiHexDigit))
        {
            warnings.Add(new SettingsWarning(key + ".solidColour", colour, defaults.SolidColour));
            background = background with { SolidColour = defaults.SolidColour };
        }
        return background;
    }

    /// <summary>A rectangle without area is dropped, which means no crop or default bounds.</summary>
    private static SettingsRectangle? Rectangle(
        SettingsRectangle? rectangle, string key, List<SettingsWarning> warnings)
    {
        if (rectangle is null || (rectangle.Width > 0 && rectangle.Height > 0))
        {
            return rectangle;
        }
        warnings.Add(new SettingsWarning(key, rectangle, null));
        return null;
    }
}
