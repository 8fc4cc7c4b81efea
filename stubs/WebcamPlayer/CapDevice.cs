// Stand-in for a webcam capture library's device: one generated camera, no real capture device.
namespace SoltaRia.GooPatient.WebcamPlayer
{
    public class CapDevice
    {
        public CapDevice(string monikerString)
        {
            MonikerString = monikerString;
        }

        public static CapDevice[] DeviceMonikers { get; } = { new CapDevice("stand-in-camera") { Name = "Stand-in camera" } };

        public string Name { get; set; }

        public string MonikerString { get; set; }
    }
}
