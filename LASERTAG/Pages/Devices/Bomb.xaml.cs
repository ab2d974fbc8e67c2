/*
 * Lets the user configure a bomb device over USB: five bomb settings plus a detonation command
 * whose three bytes go to addresses 45, 46 and 47. The chosen command is held in _cmdDetanation
 * and bound through cmdDetanation. Write_Click sends everything, and Read_Click reads the same set
 * back and reselects the matching list entry.
 */
using LASERTAG.Devices;
using LASERTAG.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LASERTAG.Pages.Devices
{
    /// <summary>
    /// Логика взаимодействия для Bomb.xaml
    /// </summary>
    public partial class Bomb : CustomPage
    {
        /// <summary>
        /// Starts on the first entry of the shared command list, so that list must hold at least
        /// one command when the page is built.
        /// </summary>
        protected LASERTAG.Devices.Command _cmdDetanation = commandsDetanation[0];

        public Bomb() : base()
        {
            InitializeComponent();
            // XAML bindings resolve against this page's own properties, such as cmdDetanation and
            // commandsDetanation.
            DataContext = this;
        }

        #region Operation
        /// <summary>
        /// Adds two conditions to the base check: an endpoint must exist and the device must report
        /// itself as a bomb.
        /// </summary>
        public override bool OnIsActionEnabled() =>
            base.OnIsActionEnabled() && usbDevice.endPoints.Count > 0 && usbDevice.DeviceType == DeviceType.dtBomb;
        #endregion

        #region Settings
        public static List<LASERTAG.Devices.Command> commandsDetanation => LASERTAG.Devices.Commands.ListOfCommands;
        public LASERTAG.Devices.Command cmdDetanation
        {
            get => _cmdDetanation;
            set
            {
                _cmdDetanation = value;
                NotifyPropertyChanged();
            }
        }

        private async void Write_Click(object sender, RoutedEventArgs e)
        {
            // Each command byte becomes its own parameter, with cmd[0], cmd[1] and cmd[2] at 45,
            // 46 and 47 in that order.
            await usbDevice.writeParamsToEndPoint(new List<DeviceParam>
            {
                ParamsInInterface.pBomb_ButtonHoldTimeToActivate, ParamsInInterface.pBomb_ButtonHoldTimeToDeactivate, ParamsInInterface.pBomb_TimeToDetonate, ParamsInInterface.pBomb_EnableActivationConfirm, ParamsInInterface.pBomb_EnableDeactivationConfirm,
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 45, string.Empty, string.Empty, cmdDetanation.cmd[0], 0, 255, 1, true),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 46, string.Empty, string.Empty, cmdDetanation.cmd[1], 0, 255, 1, true),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 47, string.Empty, string.Empty, cmdDetanation.cmd[2], 0, 255, 1, true)
            });
        }

        private async void Read_Click(object sender, RoutedEventArgs e)
        {
            // Kept in an array so that the same objects can be inspected after the read; they
            // start out holding the current command's bytes.
            RangeDeviceParam[] devParams = new RangeDeviceParam[]
            {
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 45, string.Empty, string.Empty, cmdDetanation.cmd[0], 0, 255, 1, true),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 46, string.Empty, string.Empty, cmdDetanation.cmd[1], 0, 255, 1, true),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 47, string.Empty, string.Empty, cmdDetanation.cmd[2], 0, 255, 1, true)
            };
            await usbDevice.readParamsFromEndPoint(new List<DeviceParam>
            {
                ParamsInInterface.pBomb_ButtonHoldTimeToActivate, ParamsInInterface.pBomb_ButtonHoldTimeToDeactivate, ParamsInInterface.pBomb_TimeToDetonate, ParamsInInterface.pBomb_EnableActivationConfirm, ParamsInInterface.pBomb_EnableDeactivationConfirm,
                devParams[0], devParams[1], devParams[2]
            });

            // Selects the command whose three bytes equal the values the read left in DataToWrite;
            // when none matches, the current selection stays as it was.
            LASERTAG.Devices.Command newCommand = commandsDetanation.FirstOrDefault(c => c.cmd[0] == devParams[0].DataToWrite && c.cmd[1] == devParams[1].DataToWrite && c.cmd[2] == devParams[2].DataToWrite);
            if (newCommand != null)
                cmdDetanation = newCommand;
        }
        #endregion
    }
}
