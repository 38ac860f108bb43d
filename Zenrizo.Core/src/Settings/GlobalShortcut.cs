using System.Globalization;

namespace Zenrizo.Core.Settings;

/// <summary>Parses chord text such as <c>"Ctrl+Shift+F5"</c> or <c>"Alt+R"</c>.</summary>
internal static class GlobalShortcut
{
    /// <summary>
    /// Parses modifiers joined by '+' and ending in one key. At least one modifier is required, so a
    /// bare key cannot take over ordinary typing system-wide.
    /// </summary>
    internal static bool TryParse(string chord, ref ShortcutChord parsed)
    {
        if (string.IsNullOrWhiteSpace(chord))
        {
            return false;
        }

        string[] parts = chord.Split('+', StringSplitOptions.TrimEntries);
        ShortcutModifiers modifiers = ShortcutModifiers.None;
        for (int index = 0; index < parts.Length - 1; index++)
        {
            ShortcutModifiers modifier = parts[index].ToUpperInvariant() switch
            {
                "ALT" => ShortcutModifiers.Alt,
                "CTRL" or "CONTROL" => ShortcutModifiers.Control,
                "SHIFT" => ShortcutModifiers.Shift,
                "WIN" or "WINDOWS" => ShortcutModifiers.Win,
                _ => ShortcutModifiers.None,
            };
            // An unknown or repeated modifier makes the chord ambiguous.
            if (modifier == ShortcutModifiers.None || modifiers.HasFlag(modifier))
            {
                return false;
            }
            modifiers |= modifier;
        }

        string key = parts[^1].ToUpperInvariant();
        // The registrar uses a one-character key as its virtual-key code, which matches for 'A'-'Z'
        // and '0'-'9' only; F1-F24 map to VK_F1 (0x70) through VK_F24 (0x87).
        bool valid = key.Length == 1
            ? char.IsAsciiLetterUpper(key[0]) || char.IsAsciiDigit(key[0])
            : key.Length is 2 or 3 && key[0] == 'F' && key[1] != '0'
                && int.TryParse(key.AsSpan(1), NumberStyles.None, CultureInfo.InvariantCulture, out int number)
                && number is >= 1 and <= 24;
        if (modifiers == ShortcutModifiers.None || !valid)
        {
            return false;
        }

        parsed = new ShortcutChord(modifiers, key);
        return true;
    }
}
