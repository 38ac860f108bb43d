namespace Zenrizo.Core.Backgrounds;

internal enum BackgroundMode
{
    None,
    Blurred,
    Photo,
    Video,
    Solid,
    /// <summary>A built-in neutral backdrop; settings files cannot select it.</summary>
    Neutral
}
