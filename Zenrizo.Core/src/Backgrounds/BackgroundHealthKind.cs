/*
 * Classifies background media health reported with each leased backdrop frame.
 */
namespace Zenrizo.Core.Backgrounds;

internal enum BackgroundHealthKind
{
    Healthy,
    Degraded,
    Error
}
