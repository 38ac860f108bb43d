namespace Zenrizo.Core.Transport;

[Flags]
internal enum OutputCatalogFlags : uint
{
    None = 0,
    /// <summary>The catalog was restored from a cache rather than configured for this run.</summary>
    Cached = 1
}
