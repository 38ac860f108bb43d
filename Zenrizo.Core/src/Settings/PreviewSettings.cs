/*
 * Preview mirroring flag, off by default and kept apart from OutputSettings.Mirror.
 */
namespace Zenrizo.Core.Settings;

internal sealed record class PreviewSettings
{
    public bool Mirror { get; set; }
}
