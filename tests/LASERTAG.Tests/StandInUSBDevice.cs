using LASERTAG.Devices;
using UsbBase;

namespace LASERTAG.Tests
{
    /// <summary>
    /// The program's USBDevice with the base stand-in attached in place of a serial port.
    /// </summary>
    public class StandInUSBDevice : USBDevice
    {
        public readonly UsbBaseStandIn Base = new UsbBaseStandIn();

        public StandInUSBDevice(DeviceType type = DeviceType.dtTager, byte id = 7) : base("COM1")
        {
            Base.DeviceType = (byte)type;
            Base.ID = id;
            // These make the search report generation dg_008 with firmware 8.0168.
            Base.Generation = 8;
            Base.Major = 1;
            Base.Minor = 68;
        }

        public override void Open()
        {
            stream = Base;
        }
    }
}
