namespace Zenrizo.Core.Segmentation;

/// <summary>Quality runs segmentation every frame; Lower reuses each mask for every other frame.</summary>
internal enum InferenceTier
{
    Quality,
    Lower
}
