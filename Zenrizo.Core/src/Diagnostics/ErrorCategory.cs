namespace Zenrizo.Core.Diagnostics;

/// <summary>Broad area of an <see cref="ErrorCode"/>; see ErrorCatalog.Category.</summary>
internal enum ErrorCategory
{
    Information,
    Settings,
    Camera,
    Processing,
    Media,
    Output,
    Environment
}
