/*
 * Holds a catalog message, its recovery actions, and an optional second message that defaults to
 * null.
 */
namespace Zenrizo.Core.Diagnostics;

internal sealed record ErrorCatalogEntry(
    string Message,
    IReadOnlyList<RecoveryAction> RecoveryActions,
    string? UnnamedMessage = null);
