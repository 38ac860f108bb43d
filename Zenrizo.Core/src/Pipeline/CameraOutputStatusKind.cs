/*
 * Camera output status values 0 to 2: started, stopped and error.
 */
namespace Zenrizo.Core.Pipeline;

internal enum CameraOutputStatusKind
{
    Started,
    Stopped,
    Error
}
