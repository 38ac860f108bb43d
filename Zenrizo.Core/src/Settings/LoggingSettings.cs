using Microsoft.Extensions.Logging;

namespace Zenrizo.Core.Settings;

/// <summary>
/// Logging section; only Debug through Error are accepted when loading.
/// </summary>
internal sealed record class LoggingSettings
{
    public LogLevel Level { get; set; } = LogLevel.Information;
}
