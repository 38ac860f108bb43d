/*
 * Output backend, profile and mirroring, with new instances defaulting to the 720p30 profile and
 * mirroring off.
 */
using Zenrizo.Core.Frames;
using Zenrizo.Core.Pipeline;

namespace Zenrizo.Core.Settings;

internal sealed record class OutputSettings
{
    public CameraBackend Backend { get; set; }

    public OutputProfile Profile { get; set; } = OutputProfile.Profile720p30;

    public bool Mirror { get; set; }
}
