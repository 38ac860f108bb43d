namespace Zenrizo.Core.Pipeline;

/// <summary>Why the camera is being (re)acquired.</summary>
internal enum AcquisitionCause
{
    None
}
