namespace Zenrizo.Windows.Capture;

/// <summary>A listed video capture device: its device id, its display name and whether it is the system default.</summary>
internal sealed record WebcamDescriptor(string DeviceId, string FriendlyName, bool IsDefault);
