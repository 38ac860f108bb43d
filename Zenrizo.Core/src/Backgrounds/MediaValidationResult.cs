using Zenrizo.Core.Diagnostics;

namespace Zenrizo.Core.Backgrounds;

/// <summary>Outcome of checking or opening background media; no error means success.</summary>
internal sealed record MediaValidationResult(ZenrizoError? Error)
{
    internal static MediaValidationResult Valid { get; } = new((ZenrizoError?)null);

    internal bool Success => Error is null;

    /// <summary>
    /// The error names only the file name of <paramref name="path"/>, never its folders; without a
    /// path the catalog's unnamed message is used.
    /// </summary>
    internal static MediaValidationResult Failure(ErrorCode code, string? path, string? detail = null) =>
        new(ErrorCatalog.Create(code, detail, TelemetryFields.FileName(path)));
}
