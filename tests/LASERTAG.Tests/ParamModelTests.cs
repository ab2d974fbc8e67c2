/*
 * Checks how device parameters turn user values into the raw bytes written to a tagger, and how
 * list and bool parameters keep their two views in step. It also checks which commands each
 * command list holds, when gen-8 parameters may be written, and that a shot packet parses back to
 * what built it. xUnit creates a new class instance for each test, so each test starts from a
 * fresh gen4DeviceParams.
 */
using System.Linq;
using LASERTAG.Devices;
using Xunit;

namespace LASERTAG.Tests
{
    public class ParamModelTests
    {
        private readonly gen4DeviceParams parameters = new gen4DeviceParams();

        [Fact]
        public void ValuesConvertToDeviceData()
        {
            // 999 is 0x03E7, split into the low byte DataL 0xE7 and the high byte DataH 0x03.
            parameters.pHealth.Value = 999;
            Assert.Equal(0xE7, parameters.pHealth.DataL);
            Assert.Equal(0x03, parameters.pHealth.DataH);

            // Time is stored in tenths, so 1.5 becomes raw 15.
            parameters.pTimeShock.Value = 1.5;
            Assert.Equal(15, parameters.pTimeShock.Data);

            // The voltage conversion is not a plain copy: raw 435 reads as 6.0 to three decimals,
            // and setting 6.0 gives back exactly 435.
            parameters.pVoltage.Data = 435;
            Assert.Equal(6.0, parameters.pVoltage.Value, 3);
            parameters.pVoltage.Value = 6.0;
            Assert.Equal(435, parameters.pVoltage.Data);

            // A value above the range is clamped, so 150 is stored as the maximum raw value 100.
            parameters.pPower.Value = 150;
            Assert.Equal(100, parameters.pPower.Data);
        }

        [Fact]
        public void ListParamSelectedItemAndDataFollowEachOther()
        {
            // For a list parameter, the raw byte and the selected item map to each other: item
            // "10" is raw 5, and raw 13 selects "50".
            var damage = (ListDeviceParam)parameters.pDamage;
            damage.SelectedItem = "10";
            Assert.Equal(5, damage.Data);
            damage.Data = 13;
            Assert.Equal("50", damage.SelectedItem);
        }

        [Fact]
        public void BoolParamRawValuesSetIsCheckedAndWriteFollowsIt()
        {
            var homeUse = (BoolDeviceParam)parameters.pHomeUse;
            // pHomeUse is inverted: raw 0 means checked and raw 1 means unchecked.
            homeUse.Data = 0;
            Assert.True(homeUse.IsChecked);
            homeUse.Data = 1;
            Assert.False(homeUse.IsChecked);

            // pPeregrev stores a number rather than a flag. Unchecked writes 255 and checked
            // writes 80. A raw value such as 120 still reads as checked, and Value keeps the
            // number 120.
            var peregrev = (BoolDeviceParam)parameters.pPeregrev;
            peregrev.IsChecked = false;
            Assert.Equal(255, peregrev.Data);
            peregrev.IsChecked = true;
            Assert.Equal(80, peregrev.Data);
            peregrev.Data = 120;
            Assert.True(peregrev.IsChecked);
            Assert.Equal(120, peregrev.Value);
        }

        [Fact]
        public void CommandListsHoldEveryIndexThePagesUse()
        {
            // ofType keeps the order of Commands.ListOfCommands, so the indexes below pick the nth
            // command of each type.
            System.Func<Command.CommandType, System.Collections.Generic.List<Command>> ofType =
                type => Commands.ListOfCommands.Where(c => c.commandTypes.Contains(type)).ToList();
            Assert.True(ofType(Command.CommandType.RemoteControl).Count > 42);
            Assert.True(ofType(Command.CommandType.CommandPostCaptRespawn).Count > 0);

            // The same three-byte command sits at index 2 of both the remote-control list and the
            // medic list.
            Assert.Equal(new byte[] { 0x80, 0x0A, 0xE8 }, ofType(Command.CommandType.RemoteControl)[2].cmd);
            Assert.Equal(new byte[] { 0x80, 0x0A, 0xE8 }, ofType(Command.CommandType.Medic)[2].cmd);
            Assert.Equal(new byte[] { 0x83, 0x05, 0xE8 }, ofType(Command.CommandType.CommandPostFAK)[1].cmd);
            Assert.Equal(new byte[] { 0x80, 0x01, 0xE8 }, ofType(Command.CommandType.SmartFakHealth)[0].cmd);
            Assert.Equal(new byte[] { 0x81, 0x0A, 0xE8 }, ofType(Command.CommandType.SmartFakAmmo)[0].cmd);
            Assert.Equal(new byte[] { 0x83, 0x05, 0xE8 }, ofType(Command.CommandType.SmartFakEnergy)[0].cmd);
        }

        [Fact]
        public void Gen8ParamsAreWrittenOnlyToGen8TaggersWithinTheirFirmware()
        {
            var respawnMode = parameters.pGen8_RespawnMode;
            // The firmware number combines generation, major and minor the way Search builds it in
            // UsbLinkTests, where 8, 1 and 68 give 8.0168.
            System.Func<EndPoint.DeviceGeneration, double, bool> enabled = (generation, fw) =>
                respawnMode.IsEnabledToWrite(1, new EndPoint { generation = generation, fwVersionGenAndMajorAndMinor = fw });

            // A write is accepted only for a gen-8 endpoint: 8.0168 and 9.0256 pass, while 8.0167,
            // 9.0100, a gen-4 endpoint and a null endpoint are refused.
            Assert.True(enabled(EndPoint.DeviceGeneration.dg_008, 8.0168));
            Assert.True(enabled(EndPoint.DeviceGeneration.dg_008, 9.0256));
            Assert.False(enabled(EndPoint.DeviceGeneration.dg_008, 8.0167));
            Assert.False(enabled(EndPoint.DeviceGeneration.dg_008, 9.0100));
            Assert.False(enabled(EndPoint.DeviceGeneration.dg_004, 8.0168));
            Assert.False(respawnMode.IsEnabledToWrite(1, null));

            // This global setting can switch the write off. It is static, so the finally block
            // turns it back on for the other tests.
            Pages.Settings.settings.IsDoWriteGen8_RespawnMode = false;
            try
            {
                Assert.False(enabled(EndPoint.DeviceGeneration.dg_008, 8.0168));
            }
            finally
            {
                Pages.Settings.settings.IsDoWriteGen8_RespawnMode = true;
            }

            // GamerID is allowed for a first argument of 3 but refused for 50, even with no
            // endpoint. UsbLinkTests relies on the same refusal for a tagger with id 50.
            Assert.True(parameters.pGamerID.IsEnabledToWrite(3, null));
            Assert.False(parameters.pGamerID.IsEnabledToWrite(50, null));
        }

        [Fact]
        public void ShotPacketParsesBackToPlayerTeamAndDamage()
        {
            int player, team, damage;
            Assert.True(SmartRemoteMilesLogic.TryParseReceivedShot(SmartRemoteMilesLogic.BuildShotPacket(37, 2, 9), out player, out team, out damage));
            Assert.Equal(new[] { 37, 2, 9 }, new[] { player, team, damage });

            // Values out of range come back changed: player 200 parses as 127, team -1 as 0 and
            // damage 20 as 15.
            Assert.True(SmartRemoteMilesLogic.TryParseReceivedShot(SmartRemoteMilesLogic.BuildShotPacket(200, -1, 20), out player, out team, out damage));
            Assert.Equal(new[] { 127, 0, 15 }, new[] { player, team, damage });

            // A packet that is too short, or null, makes TryParseReceivedShot return false rather
            // than throw.
            Assert.False(SmartRemoteMilesLogic.TryParseReceivedShot(new byte[] { 1, 2 }, out player, out team, out damage));
            Assert.False(SmartRemoteMilesLogic.TryParseReceivedShot(null, out player, out team, out damage));
        }
    }
}
