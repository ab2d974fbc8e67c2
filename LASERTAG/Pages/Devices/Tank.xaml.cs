/*
 * Drives a page for a tank device. It writes the tank's interface settings together with a 128-bit
 * mask of allowed IDs parsed from text, and it reads back a statistics log entry by entry.
 * Write_Click turns the ID text into the mask, appends the mask and a final raw command to the
 * parameter list, and writes everything in one call. Read_Click runs ReadStat as a callback of a
 * progress-dialog write that has no parameters. ReadStat walks address pairs upward from 0x10 and
 * decodes each pair into one line of tbStat.
 */
using LASERTAG.Properties;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LASERTAG.Pages.Devices
{
    using Devices = LASERTAG.Devices;

    public partial class Tank : CustomPage
    {
        #region GUI relation
        // GUI relation
        public Tank()
        {
            this.InitializeComponent();
            
            // Insert code required on object creation below this point.
            this.DataContext = this;
            
        }

        #endregion GUI relation
        public override bool OnIsActionEnabled()
        {
            // Enabled only with at least one endpoint and a connected device of the tank type, on
            // top of the base checks.
            return base.OnIsActionEnabled() && (usbDevice.endPoints.Count > 0 && usbDevice.DeviceType == Devices.DeviceType.dtTank);
        }

        private async void Write_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // One bit per ID, so 16 bytes cover IDs 0 to 127.
            byte[] allowed = new byte[16];

            // Matches a number, optionally followed by a dash and a second number, anywhere in the
            // text; whatever separates the matches is ignored.
            Regex regex = new Regex(@"(\d+)(\s*-\s*(\d+))?");
            foreach (Match match in regex.Matches(tbAllowedID.Text))
                try
                {
                    // Numbers above 255 fail byte.Parse, and IDs from 128 up index past the 16
                    // bytes. Both cases land in the catch, which shows the offending match and
                    // aborts the write. A range whose end is below its start sets nothing.
                    byte firstValue = byte.Parse(match.Groups[1].Value);
                    byte lastValue = firstValue;
                    if (!string.IsNullOrWhiteSpace(match.Groups[3].Value))
                        lastValue = byte.Parse(match.Groups[3].Value);

                    // Example "3, 10-12": bit 3 of byte 0 gives 0x08, and bits 2 to 4 of byte 1
                    // give 0x1C.
                    for (byte i = firstValue; i <= lastValue; i++)
                        allowed[i / 8] = (byte)(allowed[i / 8] | (1 << (i % 8)));
                }
                catch
                {
                    await MainWindow.ShowMessage(Resources.ttProgressError, string.Format(Resources.ttTankAllowedIDError, match.Value), true, false);
                    return;
                }

            //If allowed == 0, then set all group allowed
            if(allowed.Count(b=> b==0) == 16)
                allowed = new byte[] { 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255};


            // Tank settings come first, then mask bytes 0 to 15 at addresses 0xF0 to 0xFF, then a
            // fixed four-byte command with an empty answer, sent last.
            List<Devices.DeviceParam> device_params = new List<Devices.DeviceParam>()
            {
                ParamsInInterface.pTank_Health,
                ParamsInInterface.pTank_FullPOH,
                ParamsInInterface.pTank_KillLevel,
                ParamsInInterface.pTank_HitLevel
            };

            for (byte i = 0; i < allowed.Length; i++)
                device_params.Add(new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(0xF0 + i), "", "", allowed[i], 0, 255, 1, true, false));

            device_params.Add(new Devices.CommandDeviceParam(Devices.ParamType.PeripheralDevices, -1, 0,"", "", 0, 0, 0, 1)
            {
                Command = (x, isWrite) => new byte[] { 0x6a, 0xa3, 0xEE, 0xEE },
                Answer = (x, isWrite) => new byte[] { }
            });

            await usbDevice.writeParamsToEndPoint(device_params);

        }
        /// <summary>
        /// Reads one record from addresses addr and addr+1, where each reply must echo 0xA4 and the
        /// address before its value byte, then recurses to the next pair. Record n sits at 0x10 +
        /// 2(n-1). A first byte of 0xFF ends the walk, and only an empty first record shows the
        /// no-data text. A lost connection or a bad echo throws.
        /// </summary>
        private void ReadStat(byte addr=0x10)
        {
            string StatStr = "";
            byte[] rx, rx2;
            byte[] cmd = new byte[] { 0x6a, 0xa4, addr, 232 };
            if (!usbDevice.ExecuteCommand(cmd, 3, out rx, 250, 10)) throw new Exception(Resources.ttConnectionIsLost);
            if (rx[0] != 0xa4 || rx[1] != addr) throw new Exception(Resources.ttNoResponseFromUSBBase);
            if (rx[2] != 0xff)                
                StatStr = string.Format("{0} : ", 1 + (addr - 0x10) / 2);
            else
            {
                if (addr == 0x10)
                    Dispatcher.Invoke(() => tbStat.Text = Resources.ttTankStatistcNoData);
                return;
            }
            cmd = new byte[] { 0x6A, 0xA4, ++addr, 232 };
            if (!usbDevice.ExecuteCommand(cmd, 3, out rx2, 250, 10)) throw new Exception(Resources.ttConnectionIsLost);
            if (rx2[0] != 0xa4 || rx2[1] != addr) throw new Exception(Resources.ttNoResponseFromUSBBase);

            string StatNode = "";
            // First bytes above 127 are event codes with the second byte as detail; codes not
            // listed here, like first bytes from 32 to 127, leave a line with only its number.
            if (rx[2] > 127)
            {
                if (rx[2] == 253)
                    StatNode = string.Format(Resources.ttTankStatisticSwitchOn, rx2[2]);
                if (rx[2] == 254)
                    StatNode = string.Format(Resources.ttTankStatisticHealth, rx2[2]);
                if (rx[2] == 131)
                {
                    if (rx2[2] == 2) StatNode = Resources.ttTankStatisticNewGame;
                    if (rx2[2] == 4) StatNode = Resources.ttTankStatisticNewGame;
                    if (rx2[2] == 5 || rx2[2]==12) StatNode = Resources.ttTankStatisticNewGame;
                    if (rx2[2] == 0) StatNode = Resources.ttTankStatisticKill;
                    if (rx2[2] == 11) StatNode = Resources.ttTankStatisticBurst;
                }
            }
            else if (rx[2] < 32)
            {
                // Below 32 the pair is a hit: team is rx[2]*4 plus the top two bits of rx2[2],
                // colour comes from bits 4 and 5, and damage from the low nibble. Example rx[2]=1,
                // rx2[2]=90: team 5, colour index 1 (blue), damage index 10 gives 30.
                int Team = rx[2] * 4 + rx2[2] / 64;
                string TeamCol = new string[] { Resources.ttTeamColorRed, Resources.ttTeamColorBlue, Resources.ttTeamColorYellow, Resources.ttTeamColorGreen }[(rx2[2] / 16) & 3];
                byte Damage = new byte[] { 1, 2, 4, 5, 7, 10, 15, 17, 20, 25, 30, 35, 40, 50, 75, 100 }[(rx2[2] & 0xf)];
                StatNode = string.Format(Resources.ttTankStatisticGetDamage, TeamCol, Team, Damage);
            }

            StatStr += StatNode + "\r\n";
            // Dispatcher.Invoke puts each line into tbStat on the UI thread whatever thread
            // ReadStat runs on.
            Dispatcher.Invoke(() => tbStat.Text += StatStr);

            // addr is odd at this point; the last pair read is 238 and 239, giving at most 112
            // records.
            if (addr < 238)
                ReadStat(++addr);
        }

        private async void Read_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            tbStat.Text = "";
            // An empty parameter list with the ReadStat callback reuses the progress dialog of the
            // write routine for a read.
            await usbDevice.writeParamsToEndPointAsync(new List<Devices.DeviceParam>(), Devices.CustomConnection.ActionType.WriteSettings,
                (controller, idx, count) => ReadStat(0x10),
                Resources.ttProgressReadStatisticTitle, //Title
                Resources.ttProgressReadStatisticBody, //Message
                Resources.ttProgressStatisticReadSuccessfull_Cut);
        }

        private void ClearStat_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clearing is left entirely to the device object; the page does not reset tbStat.
            usbDevice.clearStatistics();
        }
    }
}
