/*
 * Drives USBDevice against StandInUSBDevice, which swaps the serial port for a simulated base. The
 * tests cover finding and losing the base, writing and reading parameters in its memory, raw
 * commands and their answers, infrared bytes the base pushes unasked, and clearing a tank's
 * statistics. Base.Received records the packets the base got and Base.Memory is the device memory.
 * The assertions therefore check what actually reached the device, not just the return values.
 */
using System.Collections.Generic;
using System.Linq;
using LASERTAG.Devices;
using Xunit;

namespace LASERTAG.Tests
{
    public class UsbLinkTests
    {
        [Fact]
        public void SearchFindsTheDeviceInFrontOfTheBase()
        {
            var usb = new StandInUSBDevice(DeviceType.dtTank, 7);
            CustomConnection changed = null;
            // OnEndPointsChanged is raised with the connection as its sender once Search has
            // updated the endpoints.
            usb.OnEndPointsChanged += sender => changed = sender;

            usb.Search();

            // With a device in front of the base, Search gives one endpoint whose firmware number
            // combines generation 8, major 1 and minor 68 as 8.0168.
            Assert.True(usb.IsCorrectDevice);
            Assert.Same(usb, changed);
            var endPoint = Assert.Single(usb.endPoints);
            Assert.Equal(7, endPoint.ID);
            Assert.Equal(EndPoint.DeviceGeneration.dg_008, endPoint.generation);
            Assert.Equal(8.0168, endPoint.fwVersionGenAndMajorAndMinor, 6);
            Assert.Equal(DeviceType.dtTank, usb.DeviceType);
            Assert.Equal("1", usb.Version);
            Assert.Equal((byte)7, usb.ID);
            Assert.True(usb.DeviceIsConnected);

            // With device type 0 the base itself still counts as correct, but no device is
            // reported in front of it: there are no endpoints and the ID is null.
            usb.Base.DeviceType = 0;
            usb.Search();
            Assert.True(usb.IsCorrectDevice);
            Assert.Empty(usb.endPoints);
            Assert.Null(usb.ID);
        }

        [Fact]
        public void SearchDropsABaseWhosePortFailsAndFindsItAgain()
        {
            var usb = new StandInUSBDevice(DeviceType.dtTank, 7);
            usb.Search();
            Assert.True(usb.IsCorrectDevice);

            // While Unplugged is set the port fails, and Search drops the base entirely. A later
            // Search on the same object finds it again.
            usb.Base.Unplugged = true;
            usb.Search();
            Assert.False(usb.IsCorrectDevice);
            Assert.Empty(usb.endPoints);
            Assert.Null(usb.ID);

            usb.Base.Unplugged = false;
            usb.Search();
            Assert.True(usb.IsCorrectDevice);
            Assert.Equal((byte)7, usb.ID);
        }

        [Fact]
        public void WritingParamsPutsTheirBytesIntoTheDevice()
        {
            var usb = new StandInUSBDevice();
            usb.Search();
            var parameters = new gen4DeviceParams();
            parameters.pClips.Value = 30;
            parameters.pHealth.Value = 999;
            // The list item "0.8" goes out as raw value 3, which is the last byte of the packet
            // looked for below.
            parameters.pZhiletCoeff.SelectedItem = "0.8";

            Assert.True(usb.writeParam(parameters.pClips));
            Assert.True(usb.writeParam(parameters.pHealth));
            Assert.True(usb.writeParam(parameters.pZhiletCoeff));

            // Health's 999 lands as two bytes, the low byte at Address and the high byte at
            // AddressH.
            Assert.Equal(30, usb.Base.Memory[parameters.pClips.Address]);
            Assert.Equal(0xE7, usb.Base.Memory[parameters.pHealth.Address]);
            Assert.Equal(0x03, usb.Base.Memory[parameters.pHealth.AddressH]);
            Assert.Contains(usb.Base.Received, c => c.SequenceEqual(new byte[] { 0x6A, 0xA3, 0x40, 3 }));
        }

        [Fact]
        public void ParamRefusedByIsEnabledToWriteIsNotSent()
        {
            // pGamerID refuses to be written to a tagger with id 50. writeParam still returns
            // true, but nothing is sent and the memory stays 0.
            var usb = new StandInUSBDevice(DeviceType.dtTager, 50);
            usb.Search();
            var parameters = new gen4DeviceParams();
            parameters.pGamerID.Value = 12;
            // Received is cleared after Search so that only packets from writeParam are counted.
            usb.Base.Received.Clear();

            Assert.True(usb.writeParam(parameters.pGamerID));

            Assert.Empty(usb.Base.Received);
            Assert.Equal(0, usb.Base.Memory[parameters.pGamerID.Address]);
        }

        [Fact]
        public void ReadingParamsSetsTheirValuesFromTheDeviceMemory()
        {
            var usb = new StandInUSBDevice();
            var parameters = new gen4DeviceParams();
            // Health is read from two bytes: 0x10 low and 0x02 high give 0x210, which is 528.
            usb.Base.Memory[parameters.pHealth.Address] = 0x10;
            usb.Base.Memory[parameters.pHealth.AddressH] = 0x02;
            // Raw damage 9 maps to the list item "25".
            usb.Base.Memory[parameters.pDamage.Address] = 9;

            Assert.True(usb.readParam(parameters.pHealth));
            Assert.True(usb.readParam(parameters.pDamage));

            Assert.Equal(0x210, parameters.pHealth.Value);
            Assert.Equal("25", ((ListDeviceParam)parameters.pDamage).SelectedItem);
        }

        [Fact]
        public void CommandWithoutEndPointReachesTheBaseAndOneUnansweredOrAnsweredOtherwiseFails()
        {
            // Device type 0 means no endpoint sits behind the base, and Search is never called, so
            // the commands go to the base itself.
            var usb = new StandInUSBDevice(0);
            // Command builds the packet from the param's DataL (5) plus a check byte of 0xC6 XOR
            // DataL, so 0xC6 ^ 5 = 0xC3. The empty Answer means no reply is awaited.
            var health = new CommandDeviceParam(ParamType.Devices, -1, 0xEC, "", "", 5)
            {
                Command = (x, isWrite) => new byte[] { 0x6A, 0xC6, x.DataL, (byte)(0xC6 ^ x.DataL) },
                Answer = (x, isWrite) => new byte[] { }
            };
            Assert.True(usb.sendCommand(health));
            Assert.Equal(new byte[] { 0x6A, 0xC6, 5, 0xC3 }, usb.Base.Received.Last());

            var unanswered = new CommandDeviceParam(ParamType.Devices, -1, 0, "", "", 0)
            {
                Command = (x, isWrite) => new byte[] { 0x6A, 0x99, 0x00, 0x99 },
                Answer = (x, isWrite) => new byte[3]
            };
            usb.Base.Received.Clear();
            // Waiting for a three-byte answer that never comes fails the command after it has been
            // sent ten times in all.
            Assert.False(usb.sendCommand(unanswered));
            Assert.Equal(10, usb.Base.Received.Count);

            // Here the base's reply differs from the answer that was expected, and sendCommand
            // returns false for that as well.
            var answeredOtherwise = new CommandDeviceParam(ParamType.PeripheralDevices, -1, 0, "", "", 0)
            {
                Command = (x, isWrite) => new byte[] { 0x6A, 0xFF, 0x55, 0xAA },
                Answer = (x, isWrite) => new byte[] { 0xA3, 0x00, 0x00 }
            };
            Assert.False(usb.sendCommand(answeredOtherwise));
        }

        [Fact]
        public void BytesTheBaseSendsUnaskedAreRaisedAndDoNotSpoilAnAnswer()
        {
            var usb = new StandInUSBDevice();
            var received = new List<byte[]>();
            usb.OnDataReceived += data => received.Add(data);
            var parameters = new gen4DeviceParams();

            // ReceiveInfrared queues bytes that the base pushes unasked. During the next write
            // they are split into three-byte messages and raised through OnDataReceived, while
            // writeParam still gets its own answer.
            usb.Base.ReceiveInfrared(0x80, 0x0A, 0xE8, 0x83, 0x05, 0xE8);
            Assert.True(usb.writeParam(parameters.pClips));

            Assert.Equal(new[] { new byte[] { 0x80, 0x0A, 0xE8 }, new byte[] { 0x83, 0x05, 0xE8 } }, received);
        }

        [Fact]
        public void TankStatisticsLogIsCleared()
        {
            var usb = new StandInUSBDevice(DeviceType.dtTank);
            // Memory at 0x10 is preset to 2 so the reset is visible: clearStatistics sends 6A B3
            // 00 B3, and the base then holds 0xFF there.
            usb.Base.Memory[0x10] = 0x02;

            Assert.True(usb.clearStatistics());

            Assert.Equal(new byte[] { 0x6A, 0xB3, 0x00, 0xB3 }, usb.Base.Received.Last());
            Assert.Equal(0xFF, usb.Base.Memory[0x10]);
        }
    }
}
