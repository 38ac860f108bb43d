using Zenrizo.Core.Diagnostics;
using SkiaSharp;

namespace Zenrizo.Core.Composition;

// Thrown when background blur fails; the error carries the inner exception's
// type and HRESULT as its detail.
internal sealed class BlurException(Exception inner)
    : Exception("Background blur failed.", inner)
{
    /// <summary>
    /// Only the inner exception's type name and HRESULT go into the detail, never its message; for
    /// example, 0x80004005.
    /// </summary>
    internal ZenrizoError Error { get; } = ErrorCatalog.Create(
        ErrorCode.BlurFailed,
        $"type={inner.GetType().Name}; HRESULT=0x{inner.HResult:X8}");
}
