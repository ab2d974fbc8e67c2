/*
 * Writes zombie-mode settings from the shared parameter set to a device through the base. The
 * click handler builds write-only CommandDeviceParam entries, each with its own Command lambda
 * that builds a 4-byte command starting with 0x6A. It then hands the whole list to the device in
 * one call.
 */
using LASERTAG.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LASERTAG.Pages.Devices {
    using Devices = LASERTAG.Devices;

    public partial class Zombie : CustomPage {
        public Zombie() {
            InitializeComponent();
            // Bindings in the XAML resolve against the page itself, including ParamsInInterface
            // and IsActionEnabled.
            DataContext = this;
        }

        private async void Write_Click(object sender, RoutedEventArgs e) {
            // Each Command gives bytes only when writing and null otherwise, and each Answer
            // expects an empty array on write. Zombie time uses two entries, Address with DataL
            // and AddressH with DataH. The health high byte is sent with 0xA3 to the fixed address
            // 0x7F, not to x.Address.
            List<Devices.DeviceParam> dataToWrite = new List<Devices.DeviceParam>() {
                new LASERTAG.Devices.CommandDeviceParam(Devices.ParamType.Devices, -1, ParamsInInterface.pZombieHealth.Address, "", "", ParamsInInterface.pZombieHealth.DataL, 0, 255, 1) {
                    // The fourth byte is 0xC6 XOR the value: a DataL of 0x10 gives 0xD6.
                    Command = (x, isWrite) => isWrite ? new byte[] { 0x6A, 0xC6, x.DataL, (byte)(0xC6 ^ x.DataL) } : null,
                    Answer = (x, isWrite) => isWrite ? new byte[] { } : null },
                new LASERTAG.Devices.CommandDeviceParam(Devices.ParamType.Devices, -1, ParamsInInterface.pZombieHealth.Address, "", "", ParamsInInterface.pZombieHealth.DataH, 0, 255, 1) {
                    Command = (x, isWrite) => isWrite ? new byte[] { 0x6A, 0xA3, 0x7F, x.DataL } : null,
                    Answer = (x, isWrite) => isWrite ? new byte[] { } : null },

                new LASERTAG.Devices.CommandDeviceParam(Devices.ParamType.Devices, -1, ParamsInInterface.pZombieTimeUnbreakable.Address, "", "", ParamsInInterface.pZombieTimeUnbreakable.DataL, 0, 255, 1) {
                    Command = (x, isWrite) => isWrite ? new byte[] { 0x6A, 0xA3, x.Address, x.DataL } : null,
                    Answer = (x, isWrite) => isWrite ? new byte[] { } : null },
                new LASERTAG.Devices.CommandDeviceParam(Devices.ParamType.Devices, -1, ParamsInInterface.pZombieTimeUnbreakable.AddressH, "", "", ParamsInInterface.pZombieTimeUnbreakable.DataH, 0, 255, 1) {
                    Command = (x, isWrite) => isWrite ? new byte[] { 0x6A, 0xA3, x.Address, x.DataL } : null,
                    Answer = (x, isWrite) => isWrite ? new byte[] { } : null },

                new LASERTAG.Devices.CommandDeviceParam(Devices.ParamType.Devices, -1, ParamsInInterface.pZombieColor.Address, "", "", ParamsInInterface.pZombieColor.DataL, 0, 255, 1) {
                    Command = (x, isWrite) => isWrite ? new byte[] { 0x6A, 0xA3, x.Address, x.DataL } : null,
                    Answer = (x, isWrite) => isWrite ? new byte[] { } : null },

                new LASERTAG.Devices.CommandDeviceParam(Devices.ParamType.Devices, -1, ParamsInInterface.pZombieRehenerationInterval.Address, "", "", ParamsInInterface.pZombieRehenerationInterval.DataL, 0, 255, 1) {
                    Command = (x, isWrite) => isWrite ? new byte[] { 0x6A, 0xA3, x.Address, x.DataL } : null,
                    Answer = (x, isWrite) => isWrite ? new byte[] { } : null },

                new LASERTAG.Devices.CommandDeviceParam(Devices.ParamType.Devices, -1, ParamsInInterface.pZombieAutorespawnInterval.Address, "", "", ParamsInInterface.pZombieAutorespawnInterval.DataL, 0, 255, 1) {
                    Command = (x, isWrite) => isWrite ? new byte[] { 0x6A, 0xA3, x.Address, x.DataL } : null,
                    Answer = (x, isWrite) => isWrite ? new byte[] { } : null },

            };

            // The list and 300 go to writeParamsWithoutEndPoint as given; the write is awaited
            // before the handler ends.
            await usbDevice.writeParamsWithoutEndPoint(dataToWrite, 300);
        }
    }
}
