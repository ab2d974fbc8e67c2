/*
 * Drives a page that assigns device commands to the buttons of a remote control and writes them to
 * a connected USB device. Eight command slots live in _cmds. They are seeded from the
 * remote-control subset of the command list and exposed through eight bound properties. The first
 * four slots sit at parameter addresses that depend on the firmware version, and the four
 * properties ending in s sit at fixed ones. Write_Click packs each slot's three command bytes into
 * parameters and writes them all in one call, while incoming three-byte packets are matched back
 * to a command name and shown in TestInfo for five seconds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using LASERTAG.Properties;
using MahApps.Metro.Controls.Dialogs;

namespace LASERTAG.Pages.Devices
{
    using Devices = LASERTAG.Devices;

    public partial class RemoteControl : CustomPage
    {
     
        /// <summary>
        /// Default assignments are positions in the filtered commands list, not in ListOfCommands,
        /// so construction needs at least 43 remote-control commands; slots 0 and 4 both start with
        /// the same entry.
        /// </summary>
        protected Devices.Command[] _cmds = { commands[2], commands[38], commands[39], commands[13], commands[2], commands[26], commands[27], commands[42] };

        #region GUI relation
        // GUI relation
        public RemoteControl()
        {
            // After the XAML is loaded the page becomes its own DataContext, which is how bindings
            // reach the cmdButton properties, TestInfo and IsShiftVisible.
            this.InitializeComponent();
            
            // Insert code required on object creation below this point.
            this.DataContext = this;
            
        }

        #endregion GUI relation

        public override bool OnIsActionEnabled()
        {
            // Actions stay disabled unless the base conditions hold, at least one endpoint exists
            // and the connected device reports the remote-control type.
            return base.OnIsActionEnabled() && (usbDevice.endPoints.Count > 0 && usbDevice.DeviceType == Devices.DeviceType.dtRemoteControl);
        }

        protected override void onEndPointsChanged(Devices.CustomConnection sender)
        {
            base.onEndPointsChanged(sender);

            // IsShiftVisible depends on usbDevice.Version, so only a change coming from a USB
            // device re-raises it; other connection types leave it alone.
            if (sender is Devices.USBDevice)
                NotifyPropertyChanged("IsShiftVisible");
        }

        public string _testInfo = "";
        /// <summary>
        /// Counts received packets so a delayed clear can tell whether it still belongs to the
        /// latest packet.
        /// </summary>
        private int _testInfoNumber;
        public override void OnDataReceived(byte[] data)
        {
            Devices.Command comm = null;

            // Only three-byte packets are looked up, by matching the first three bytes of each
            // command; any other length, or no match, shows the unknown-command text.
            if (data.Length == 3)
                comm = LASERTAG.Devices.Commands.ListOfCommands.FirstOrDefault(x => x.cmd[0] == data[0] && x.cmd[1] == data[1] && x.cmd[2] == data[2]);
            TestInfo = (comm == null)?Resources.ttRemoteControlUnknownCommand: comm.Name;

            // Each packet takes a new number and schedules a clear after five seconds that fires
            // only if no later packet arrived. Example: packets at 0 s (number 1) and 3 s (number
            // 2); at 5 s the first continuation sees 2 and keeps the text, at 8 s the second
            // clears it.
            var shown = ++_testInfoNumber;
            Task.Delay(5000).ContinueWith(t => { if (shown == _testInfoNumber) TestInfo = string.Empty; });

        }

        public System.Windows.Visibility IsShiftVisible
        {
            get
            {              
                int devFwVersion = 4;
                // If Version does not parse, TryParse writes 0 over the initial 4, so the shift
                // controls are hidden; Hidden keeps their layout space, unlike Collapsed.
                Int32.TryParse(usbDevice.Version, out devFwVersion);
                if (devFwVersion < 4) return System.Windows.Visibility.Hidden;
                return System.Windows.Visibility.Visible;
            }
        }

        public static List<Devices.Command> commands
        {
            get
            {
                // Rebuilt on every access by filtering ListOfCommands to entries tagged
                // RemoteControl, so indexes into it follow the order of ListOfCommands.
                return LASERTAG.Devices.Commands.ListOfCommands.Where(x => x.commandTypes.Contains(Devices.Command.CommandType.RemoteControl)).ToList();
            }           
        }
        /// <summary>
        /// Each cmdButton property reads and writes one _cmds slot and raises its own name so bound
        /// selectors refresh; the four ending in s use slots 4 to 7.
        /// </summary>
        public Devices.Command cmdButton1
        {
            get
            {
                return _cmds[0];
            }           
            set
            {
                _cmds[0] = value;
                NotifyPropertyChanged("cmdButton1");
            }
        }
        public Devices.Command cmdButton2
        {
            get
            {
                return _cmds[1];
            }
            set
            {
                _cmds[1] = value;
                NotifyPropertyChanged("cmdButton2");
            }
        }
        public Devices.Command cmdButton3
        {
            get
            {
                return _cmds[2];
            }
            set
            {
                _cmds[2] = value;
                NotifyPropertyChanged("cmdButton3");
            }
        }
        public Devices.Command cmdButton4
        {
            get
            {
                return _cmds[3];
            }
            set
            {
                _cmds[3] = value;
                NotifyPropertyChanged("cmdButton4");
            }
        }

        public Devices.Command cmdButton1s
        {
            get
            {
                return _cmds[4];
            }
            set
            {
                _cmds[4] = value;
                NotifyPropertyChanged("cmdButton1s");
            }
        }
        public Devices.Command cmdButton2s
        {
            get
            {
                return _cmds[5];
            }
            set
            {
                _cmds[5] = value;
                NotifyPropertyChanged("cmdButton2s");
            }
        }
        public Devices.Command cmdButton3s
        {
            get
            {
                return _cmds[6];
            }
            set
            {
                _cmds[6] = value;
                NotifyPropertyChanged("cmdButton3s");
            }
        }
        public Devices.Command cmdButton4s
        {
            get
            {
                return _cmds[7];
            }
            set
            {
                _cmds[7] = value;
                NotifyPropertyChanged("cmdButton4s");
            }
        }

        /// <summary>
        /// Raises change notification on every set, including the delayed clear from
        /// OnDataReceived, which runs as a task continuation.
        /// </summary>
        public string TestInfo
        {
            get
            {
                return _testInfo;
            }
            set
            {
                _testInfo = value;
                NotifyPropertyChanged("TestInfo");               
            }
        }

        private async void Write_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int devFwVersion = 4;
            // Same parse as IsShiftVisible: an unreadable version counts as 0 and selects the
            // pre-4 address layout.
            Int32.TryParse(usbDevice.Version, out devFwVersion);
            // Twenty-four single-byte parameters, three per slot, each ranging 0 to 255. Below
            // firmware 4, buttons 1 to 4 use base addresses 50, 34, 18 and 2; from 4 on the order
            // reverses to 2, 18, 34 and 50, so button 1 then writes to 2, 3 and 4. The s slots
            // always use bases 66, 82, 98 and 114 and are written even on older firmware.
            List<Devices.DeviceParam> device_params = new List<Devices.DeviceParam>()
            {
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?50:2), "","", cmdButton1.cmd[0], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?51:3), "","", cmdButton1.cmd[1], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?52:4), "","", cmdButton1.cmd[2], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?34:18), "","", cmdButton2.cmd[0], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?35:19), "","", cmdButton2.cmd[1], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?36:20), "","", cmdButton2.cmd[2], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?18:34), "","", cmdButton3.cmd[0], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?19:35), "","", cmdButton3.cmd[1], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?20:36), "","", cmdButton3.cmd[2], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?2:50), "","", cmdButton4.cmd[0], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?3:51), "","", cmdButton4.cmd[1], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, (byte)(devFwVersion<4?4:52), "","", cmdButton4.cmd[2], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 66, "","", cmdButton1s.cmd[0], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 67, "","", cmdButton1s.cmd[1], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 68, "","", cmdButton1s.cmd[2], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 82, "","", cmdButton2s.cmd[0], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 83, "","", cmdButton2s.cmd[1], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 84, "","", cmdButton2s.cmd[2], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 98, "","", cmdButton3s.cmd[0], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 99, "","", cmdButton3s.cmd[1], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 100, "","", cmdButton3s.cmd[2], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 114, "","", cmdButton4s.cmd[0], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 115, "","", cmdButton4s.cmd[1], 0, 255, 1, true, false),
                new Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevices, -1, 116, "","", cmdButton4s.cmd[2], 0, 255, 1, true, false),
            };
            // As an async void handler, the click returns to the UI at this await while the write
            // continues.
            await usbDevice.writeParamsToEndPoint(device_params);
        }
    }
}
