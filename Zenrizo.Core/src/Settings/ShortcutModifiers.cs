namespace Zenrizo.Core.Settings;

/// <summary>Modifier keys of a global shortcut chord.</summary>
[Flags]
internal enum ShortcutModifiers
{
    None = 0,
    Alt = 1,
    Control = 2,
    Shift = 4,
    Win = 8,
}
