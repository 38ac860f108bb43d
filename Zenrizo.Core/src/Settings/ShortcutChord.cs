namespace Zenrizo.Core.Settings;

/// <summary>
/// A parsed chord: its modifiers and one key, either an upper-case letter or digit or <c>"F&lt;n&gt;"</c>.
/// </summary>
internal readonly record struct ShortcutChord(ShortcutModifiers Modifiers, string Key);
