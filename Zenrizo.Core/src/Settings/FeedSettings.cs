using Zenrizo.Core.Composition;

namespace Zenrizo.Core.Settings;

/// <summary>
/// Feed section: how a replacement feed is scaled to the output.
/// </summary>
internal sealed record class FeedSettings
{
    public ScalingMode Scaling { get; set; } = ScalingMode.Fill;
}
