using Windows.Devices.Enumeration;
using Zenrizo.Windows.Capture;

namespace Zenrizo.Windows.Output;

internal sealed partial class VirtualCameraApi
{
    private sealed partial class CameraHandle
    {
        /// <summary>
        /// Whether the system still lists this virtual camera among its video capture devices,
        /// recognised the way WebcamEnumerator hides it from the camera list.
        /// </summary>
        public bool IsPresent
        {
            get
            {
                using var com = new ComCall();
                return DeviceInformation.FindAllAsync(DeviceClass.VideoCapture).AsTask().GetAwaiter().GetResult()
                    .Any(device => WebcamEnumerator.IsOwnCamera(new WebcamDescriptor(device.Id, device.Name, device.IsDefault)));
            }
        }
    }
}
