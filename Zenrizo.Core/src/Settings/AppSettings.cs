/*
 * Holds the whole persisted settings tree, with every section and list starting as a fresh
 * instance so that new settings have no null parts. DeepClone builds a copy whose section records
 * and lists are new objects, so editing the clone's sections does not reach the original.
 */
namespace Zenrizo.Core.Settings;

internal sealed record class AppSettings
{
    /// <summary>
    /// New settings carry the schema version the validator treats as current.
    /// </summary>
    public int SchemaVersion { get; set; } = SettingsValidator.CurrentSchemaVersion;

    public CameraSettings Camera { get; set; } = new();

    public OutputSettings Output { get; set; } = new();

    public PreviewSettings Preview { get; set; } = new();

    public BackgroundSettings Background { get; set; } = new();

    public ProcessingSettings Processing { get; set; } = new();

    public FramingSettings Framing { get; set; } = new();

    public FeedSettings Feed { get; set; } = new();

    public List<PresetSettings> Presets { get; set; } = [];

    public List<string> RecentMedia { get; set; } = [];

    public ShortcutSettings Shortcuts { get; set; } = new();

    public UiSettings Ui { get; set; } = new();

    public LoggingSettings Logging { get; set; } = new();

    public List<Diagnostics.OperatingBenchmarkRecord> Benchmarks { get; set; } = [];

    internal AppSettings DeepClone()
    {
        // `with { }` copies only the top-level references, so the clone still shares every section
        // until each one is replaced below.
        var clone = this with { };
        // CachedModes goes into a new list, so adding or removing modes on the clone leaves the
        // original's list alone.
        clone.Camera = Camera is null ? null : Camera with { CachedModes = Camera.CachedModes is null ? null : [.. Camera.CachedModes] };
        clone.Output = Output is null ? null : Output with { };
        clone.Preview = Preview is null ? null : Preview with { };
        clone.Background = Background is null ? null : Background with { };
        clone.Processing = Processing is null ? null : Processing with { };
        clone.Framing = Framing is null ? null : Framing with
        {
            Crop = Framing.Crop is null ? null : Framing.Crop with { },
        };
        clone.Feed = Feed is null ? null : Feed with { };
        // Each preset and its Background are copied, and null entries stay null.
        clone.Presets = Presets is null ? null : [.. Presets.Select(p => p is null ? null : p with
        {
            Background = p.Background is null ? null : p.Background with { },
        })];
        clone.RecentMedia = RecentMedia is null ? null : [.. RecentMedia];
        clone.Shortcuts = Shortcuts is null ? null : Shortcuts with { };
        clone.Ui = Ui is null ? null : Ui with
        {
            WindowBounds = Ui.WindowBounds is null ? null : Ui.WindowBounds with { },
        };
        clone.Logging = Logging is null ? null : Logging with { };
        // This is a new list, but the benchmark records in it are the same objects.
        clone.Benchmarks = Benchmarks is null ? null : [.. Benchmarks];
        return clone;
    }
}
