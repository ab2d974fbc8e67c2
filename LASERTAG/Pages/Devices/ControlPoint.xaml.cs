/*
 * A WPF settings page for a control-point peripheral that binds each device setting to a parameter
 * object and moves those settings to and from the device over USB. Each scalar setting is a
 * property initialised with its device address, default value and allowed range. The five IR
 * commands are held as entries chosen from the common command list and are split into two
 * byte-sized parameters only when a transfer is built. Write_Click sends the scalars, the enabled
 * commands and a trailing fixed command. Read_Click reads the scalars plus all five command pairs,
 * then maps each byte pair back to a listed command. The page is its own DataContext, so the XAML
 * binds straight to these properties.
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

    /// <summary>
    /// Логика взаимодействия для ControlPoint.xaml
    /// </summary>
    public partial class ControlPoint : CustomPage {
        /// <summary>
        /// The third constructor argument is the device address, as paramsForCommand shows by
        /// passing startAddr there. Here the address is 0x2C, the default is 1, and the three
        /// localized names map to values 1 to 3.
        /// </summary>
        public LASERTAG.Devices.ListDeviceParam pScenarioNumber { get; private set; } = new Devices.ListDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 0x2C, "", "", 1,
                new Dictionary<string, ushort>() { { Properties.Resources.ControlPoint_Scenario1, 1 }, { Properties.Resources.ControlPoint_Scenario2, 2 }, { Properties.Resources.ControlPoint_Scenario3, 3 } });

        public LASERTAG.Devices.RangeDeviceParam pStartDelay { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 0x2A, "", "", 10, 1, 3599, 1, true, true);

        public LASERTAG.Devices.ListDeviceParam pLanguage { get; private set; } = new LASERTAG.Devices.ListDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 0x28, "", "", 0,
                new Dictionary<string, ushort>() { { Properties.Resources.ttSettingsRu, 0 }, { Properties.Resources.ttSettingsEn, 1 } });

        /// <summary>
        /// Scenario 1 uses addresses 0 and 2, with its command at 4–5. Scenario 2 spans 6 to 20 and
        /// scenario 3 spans 22 to 38, while the global settings sit at 0x28, 0x2A and 0x2C. Keep
        /// the command start addresses in Write_Click and Read_Click in step with this layout when
        /// moving a field.
        /// </summary>
        public LASERTAG.Devices.RangeDeviceParam pScenario1_TimeToCapture { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 0, "", "", 30, 10, 3599, 1, true, true);

        /// <summary>
        /// This short delay has a range of 0–9 with a default of 4. Unlike the longer ranges, it is
        /// built without the two trailing boolean arguments.
        /// </summary>
        public LASERTAG.Devices.RangeDeviceParam pScenario1_IRCommand_Delay { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 2, "", "", 4, 0, 9, 1);

        /// <summary>
        /// The initial selection is the first listed command whose first two bytes match.
        /// FirstOrDefault yields null when none matches. The public setter lets the bound view
        /// replace the selection.
        /// </summary>
        public LASERTAG.Devices.Command pScenario1_IRCommand { get; set; } =
            Commands.FirstOrDefault(c => c.cmd[0] == 0xA0 && c.cmd[1] == 0x32);

        public LASERTAG.Devices.RangeDeviceParam pScenario2_TimeToCapture { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 6, "", "", 30, 10, 3599, 1, true, true);

        public LASERTAG.Devices.RangeDeviceParam pScenario2_IRCommand1_Delay { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 8, "", "", 4, 0, 9, 1);

        public LASERTAG.Devices.Command pScenario2_IRCommand1 { get; set; } =
            Commands.FirstOrDefault(c => c.cmd[0] == 0xA0 && c.cmd[1] == 0x32);

        public LASERTAG.Devices.RangeDeviceParam pScenario2_HoldTime { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 12, "", "", 30, 1, 3599, 1, true, true);

        /// <summary>
        /// The value is stored on the device as hundredths: ToDataWrite turns 1.25 into 125, and
        /// ToData turns 125 back into 1.25. The 99.99 upper bound becomes 9999, which fits in a
        /// ushort.
        /// </summary>
        public LASERTAG.Devices.RangeDeviceParam pScenario2_SpeedIncrease { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 14, "", "", 1, 0.01, 99.99, 0.01, true, true) {
            ToDataWrite = (x, isBT) => Convert.ToUInt16(x * 100),
            ToData = (x, isBT) => Convert.ToDouble(x) / 100 };

        /// <summary>
        /// The second IR commands of scenarios 2 and 3 default to a first byte of 0xA1, while the
        /// first commands default to 0xA0.
        /// </summary>
        public LASERTAG.Devices.Command pScenario2_IRCommand2 { get; set; } =
            Commands.FirstOrDefault(c => c.cmd[0] == 0xA1 && c.cmd[1] == 0x32);

        public LASERTAG.Devices.RangeDeviceParam pScenario2_IRCommand2_Delay { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 18, "", "", 10, 0, 3599, 1, true, true);

        public LASERTAG.Devices.RangeDeviceParam pScenario2_IRCommand2_ImpulseCount { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 20, "", "", 3, 1, 30, 1);

        public LASERTAG.Devices.RangeDeviceParam pScenario3_HP { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 22, "", "", 1000, 1, 9999, 1, true, true);

        /// <summary>
        /// Value 0 is the switched-off entry and 1 to 4 are team colours, so the default of 1
        /// selects the first colour.
        /// </summary>
        public LASERTAG.Devices.ListDeviceParam pScenario3_Team { get; private set; } = new Devices.ListDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 24, "", "", 1,
                new Dictionary<string, ushort>() { { Properties.Resources.ttSwitchOff, 0 }, { Properties.Resources.teamColor_Red, 1 }, { Properties.Resources.teamColor_Blue, 2 }, { Properties.Resources.teamColor_Yellow, 3 }, { Properties.Resources.teamColor_Green, 4 } });

        public LASERTAG.Devices.RangeDeviceParam pScenario3_HPRestore_Delay { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 26, "", "", 5, 1, 3599, 1, true, true);

        public LASERTAG.Devices.RangeDeviceParam pScenario3_HPRestore_Speed { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 28, "", "", 10, 1, 9999, 1, true, true);

        public LASERTAG.Devices.RangeDeviceParam pScenario3_IRCommand1_Delay { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 30, "", "", 4, 0, 9, 1);

        public LASERTAG.Devices.Command pScenario3_IRCommand1 { get; set; } =
            Commands.FirstOrDefault(c => c.cmd[0] == 0xA0 && c.cmd[1] == 0x32);

        public LASERTAG.Devices.Command pScenario3_IRCommand2 { get; set; } =
            Commands.FirstOrDefault(c => c.cmd[0] == 0xA1 && c.cmd[1] == 0x32);

        public LASERTAG.Devices.RangeDeviceParam pScenario3_IRCommand2_Delay { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 36, "", "", 10, 0, 3599, 1, true, true);

        public LASERTAG.Devices.RangeDeviceParam pScenario3_IRCommand2_ImpulseCount { get; private set; } = new Devices.RangeDeviceParam(
                Devices.ParamType.PeripheralDevices, -1, 38, "", "", 3, 1, 30, 1);

        public ControlPoint() {
            // DataContext is set after InitializeComponent so that the XAML bindings resolve
            // against this page's properties.
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Device actions are allowed only when the base check passes, the USB device has at least
        /// one endpoint and it reports the control-point device type.
        /// </summary>
        public override bool OnIsActionEnabled() =>
            base.OnIsActionEnabled() && usbDevice.endPoints.Count > 0 && usbDevice.DeviceType == Devices.DeviceType.dtControlPoint;

        /// <summary>
        /// Every command lookup on this page searches this list, matching on the first two bytes of
        /// cmd.
        /// </summary>
        public static List<Devices.Command> Commands => Devices.Commands.ListOfCommands;

        /// <summary>
        /// Holds one flag per IR command, in this index order: scenario 1, scenario 2 first,
        /// scenario 2 second, scenario 3 first, scenario 3 second. All five start as true. Each
        /// wrapper property below raises a change notification so the view can follow.
        /// </summary>
        private bool[] commandEnabledInfo = Enumerable.Repeat(true, 5).ToArray();
        public bool pScenario1_IRCommand_IsEnabled {
            get => commandEnabledInfo[0];
            set {
                commandEnabledInfo[0] = value;
                NotifyPropertyChanged("pScenario1_IRCommand_IsEnabled");
            }
        }

        public bool pScenario2_IRCommand1_IsEnabled {
            get => commandEnabledInfo[1];
            set {
                commandEnabledInfo[1] = value;
                NotifyPropertyChanged("pScenario2_IRCommand1_IsEnabled");
            }
        }

        public bool pScenario2_IRCommand2_IsEnabled {
            get => commandEnabledInfo[2];
            set {
                commandEnabledInfo[2] = value;
                NotifyPropertyChanged("pScenario2_IRCommand2_IsEnabled");
            }
        }

        public bool pScenario3_IRCommand1_IsEnabled {
            get => commandEnabledInfo[3];
            set {
                commandEnabledInfo[3] = value;
                NotifyPropertyChanged("pScenario3_IRCommand1_IsEnabled");
            }
        }

        public bool pScenario3_IRCommand2_IsEnabled {
            get => commandEnabledInfo[4];
            set {
                commandEnabledInfo[4] = value;
                NotifyPropertyChanged("pScenario3_IRCommand2_IsEnabled");
            }
        }

        /// <summary>
        /// Returns two byte-range parameters at startAddr and startAddr+1, because the
        /// post-increment uses the current value before bumping it. The lower address carries
        /// cmd[1] and the higher carries cmd[0]. For example, a start of 4 puts cmd[1] at address 4
        /// and cmd[0] at address 5. They use ParamType.PeripheralDevicesCommand rather than
        /// PeripheralDevices.
        /// </summary>
        private Devices.DeviceParam[] paramsForCommand(Devices.Command command, byte startAddr) => new Devices.DeviceParam[] {
            new LASERTAG.Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevicesCommand, -1, startAddr++, "", "", command.cmd[1], 0, 255, 1, true, false),
            new LASERTAG.Devices.RangeDeviceParam(Devices.ParamType.PeripheralDevicesCommand, -1, startAddr++, "", "", command.cmd[0], 0, 255, 1, true, false) };

        /// <summary>
        /// Reverses paramsForCommand by comparing data[1] with cmd[0] and data[0] with cmd[1],
        /// using each parameter's DataToWrite. It returns null when no listed command has that byte
        /// pair.
        /// </summary>
        private Devices.Command updateCommand(Devices.DeviceParam[] data) =>
            Commands.FirstOrDefault(c => c.cmd[0] == data[1].DataToWrite && c.cmd[1] == data[0].DataToWrite);

        private async void Write_Click(object sender, RoutedEventArgs e) {
            // The scalar settings come first, in the same order that Read_Click uses.
            List<Devices.DeviceParam> dataToWrite = new List<Devices.DeviceParam>() {
                pScenarioNumber,
                pStartDelay,
                pLanguage,
                pScenario1_TimeToCapture,
                pScenario1_IRCommand_Delay,
                pScenario2_TimeToCapture,
                pScenario2_IRCommand1_Delay,
                pScenario2_HoldTime,
                pScenario2_SpeedIncrease,
                pScenario2_IRCommand2_Delay,
                pScenario2_IRCommand2_ImpulseCount,
                pScenario3_HP,
                pScenario3_Team,
                pScenario3_HPRestore_Delay,
                pScenario3_HPRestore_Speed,
                pScenario3_IRCommand1_Delay,
                pScenario3_IRCommand2_Delay,
                pScenario3_IRCommand2_ImpulseCount
            };

            // A disabled command adds no parameters to the write. The start addresses 4, 10, 16,
            // 32 and 34 match the command slots in the field layout.
            if (pScenario1_IRCommand_IsEnabled) { dataToWrite.AddRange(paramsForCommand(pScenario1_IRCommand, 4)); }
            if (pScenario2_IRCommand1_IsEnabled) { dataToWrite.AddRange(paramsForCommand(pScenario2_IRCommand1, 10)); }
            if (pScenario2_IRCommand2_IsEnabled) { dataToWrite.AddRange(paramsForCommand(pScenario2_IRCommand2, 16)); }
            if (pScenario3_IRCommand1_IsEnabled) { dataToWrite.AddRange(paramsForCommand(pScenario3_IRCommand1, 32)); }
            if (pScenario3_IRCommand2_IsEnabled) { dataToWrite.AddRange(paramsForCommand(pScenario3_IRCommand2, 34)); }

            // A fixed command parameter with literal command bytes and expected answer bytes,
            // placed after every setting in the list.
            dataToWrite.Add(new LASERTAG.Devices.CommandDeviceParam(Devices.ParamType.PeripheralDevices, -1, 0, "", "", 0, 0, 0, 1) {
                Command = (x, isWrite) => new byte[] { 0x6A, 0xFF, 0x55, 0xAA },
                Answer = (x, isWrite) => new byte[] { 0xFE, 0x00, 0x00 } });

            await usbDevice.writeParamsToEndPoint(dataToWrite, null);
        }
        private async void Read_Click(object sender, RoutedEventArgs e) {
            List<Devices.DeviceParam> dataToRead = new List<Devices.DeviceParam>() {
                pScenarioNumber,
                pStartDelay,
                pLanguage,
                pScenario1_TimeToCapture,
                pScenario1_IRCommand_Delay,
                pScenario2_TimeToCapture,
                pScenario2_IRCommand1_Delay,
                pScenario2_HoldTime,
                pScenario2_SpeedIncrease,
                pScenario2_IRCommand2_Delay,
                pScenario2_IRCommand2_ImpulseCount,
                pScenario3_HP,
                pScenario3_Team,
                pScenario3_HPRestore_Delay,
                pScenario3_HPRestore_Speed,
                pScenario3_IRCommand1_Delay,
                pScenario3_IRCommand2_Delay,
                pScenario3_IRCommand2_ImpulseCount
            };

            // Unlike the write, all five command pairs are read regardless of their enabled flags.
            // The arrays are kept in locals so they can be decoded once the read completes.
            var s1_1 = paramsForCommand(pScenario1_IRCommand, 4);
            dataToRead.AddRange(s1_1);
            var s2_1 = paramsForCommand(pScenario2_IRCommand1, 10);
            dataToRead.AddRange(s2_1);
            var s2_2 = paramsForCommand(pScenario2_IRCommand2, 16);
            dataToRead.AddRange(s2_2);
            var s3_1 = paramsForCommand(pScenario3_IRCommand1, 32);
            dataToRead.AddRange(s3_1);
            var s3_2 = paramsForCommand(pScenario3_IRCommand2, 34);
            dataToRead.AddRange(s3_2);

            await usbDevice.readParamsFromEndPoint(dataToRead);

            // The ?? keeps the previous selection when the byte pair read back matches no listed
            // command.
            pScenario1_IRCommand = updateCommand(s1_1) ?? pScenario1_IRCommand;
            pScenario2_IRCommand1 = updateCommand(s2_1) ?? pScenario2_IRCommand1;
            pScenario2_IRCommand2 = updateCommand(s2_2) ?? pScenario2_IRCommand2;
            pScenario3_IRCommand1 = updateCommand(s3_1) ?? pScenario3_IRCommand1;
            pScenario3_IRCommand2 = updateCommand(s3_2) ?? pScenario3_IRCommand2;
            NotifyPropertyChanged("");
        }
    }
}
