/*
 * Configures a medic peripheral over USB. The page binds to itself and offers the medic-type
 * commands for one button. On Write it sends three shared interface parameters plus the chosen
 * command's three bytes to the device.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using LASERTAG.Pages;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using LASERTAG.Devices;

namespace LASERTAG.Pages.Devices
{
    public partial class Medic : CustomPage
    {
        /// <summary>
        /// Rebuilt on every read by filtering the global command list, so it reflects that list's
        /// current contents.
        /// </summary>
        public static List<Command> commands
        {
            get { return Commands.ListOfCommands.Where(x => x.commandTypes.Contains(Command.CommandType.Medic)).ToList(); }
        }
        /// <summary>
        /// The default button command is the third medic command; this initializer runs at
        /// construction, so at least three such commands must exist by then.
        /// </summary>
        protected Command _cmd = commands[2];
        public Command cmdButton1
        {
            get { return _cmd; }
            set { _cmd = value; NotifyPropertyChanged("cmdButton1"); }
        }

        public Medic()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public override bool OnIsActionEnabled()
        {
            // Write is allowed only for a connected medic device that exposes at least one
            // endpoint.
            return base.OnIsActionEnabled() && usbDevice.endPoints.Count > 0 && usbDevice.DeviceType == DeviceType.dtMedic;
        }

        private async void Write_Click(object sender, RoutedEventArgs e)
        {
            // The command's bytes go to consecutive addresses 23, 24 and 25, so cmd must hold at
            // least three bytes.
            List<DeviceParam> parameters = new List<DeviceParam>
            {
                ParamsInInterface.pMedic_AmmoCount,
                ParamsInInterface.pMedic_Destroyed,
                ParamsInInterface.pMedic_KeyDelay,
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 23, "", "", cmdButton1.cmd[0]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 24, "", "", cmdButton1.cmd[1]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 25, "", "", cmdButton1.cmd[2]),
            };
            // The callback ignores its dialog, index and count arguments and only calls
            // sendFinishConfigMode.
            await usbDevice.writeParamsToEndPoint(parameters, (ProgressDialogController dialog, int idx, int count) => { usbDevice.sendFinishConfigMode(); });
        }
    }
}
