/*
 * Configures a SmartFAK peripheral over USB. Three command lists, filtered from the global list by
 * type, feed the health, ammo and energy buttons, each defaulting to the first command of its
 * kind. Write sends eight shared interface parameters and the three bytes of each chosen command.
 * It then opens the device directly to run one fixed command before closing it.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using LASERTAG.Devices;
using LASERTAG.Pages;
using MahApps.Metro.Controls.Dialogs;

namespace LASERTAG.Pages.Devices
{
    public partial class SmartFAK : CustomPage
    {
        /// <summary>
        /// Команды для изменения параметра "Количество здоровья".
        /// </summary>
        public static List<Command> commandsHealth
        {
            // Each of these three lists is rebuilt on every read from the global command list.
            get { return Commands.ListOfCommands.Where(x => x.commandTypes.Contains(Command.CommandType.SmartFakHealth)).ToList(); }
        }
        /// <summary>
        /// Команды для изменения параметра "Количество боеприпасов".
        /// </summary>
        public static List<Command> commandsAmmo
        {
            get { return Commands.ListOfCommands.Where(x => x.commandTypes.Contains(Command.CommandType.SmartFakAmmo)).ToList(); }
        }
        /// <summary>
        /// Команды для изменения параметра "Количество энергии".
        /// </summary>
        public static List<Command> commandsEnergy
        {
            get { return Commands.ListOfCommands.Where(x => x.commandTypes.Contains(Command.CommandType.SmartFakEnergy)).ToList(); }
        }

        /// <summary>
        /// The three selections share one array: index 0 is health, 1 is ammo and 2 is energy. The
        /// initializer needs at least one command of each kind when the page is constructed.
        /// </summary>
        protected Command[] _cmd = new[] { commandsHealth[0], commandsAmmo[0], commandsEnergy[0] };
        /// <summary>
        /// Команда для кнопки "Количество здоровья".
        /// </summary>
        public Command cmdHealth
        {
            get { return _cmd[0]; }
            // Each setter raises change notification under its own property name so the bound
            // selector updates.
            set { _cmd[0] = value; NotifyPropertyChanged("cmdHealth"); }
        }
        /// <summary>
        /// Команда для кнопки "Количество боеприпасов".
        /// </summary>
        public Command cmdAmmo
        {
            get { return _cmd[1]; }
            set { _cmd[1] = value; NotifyPropertyChanged("cmdAmmo"); }
        }
        /// <summary>
        /// Команда для кнопки "Количество энергии".
        /// </summary>
        public Command cmdEnergy
        {
            get { return _cmd[2]; }
            set { _cmd[2] = value; NotifyPropertyChanged("cmdEnergy"); }
        }

        public SmartFAK()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public override bool OnIsActionEnabled()
        {
            // Write is enabled only for a SmartFAK device that exposes at least one endpoint.
            return base.OnIsActionEnabled() && usbDevice.endPoints.Count > 0 && usbDevice.DeviceType == DeviceType.dtSmartFAK;
        }

        private async void Write_Click(object sender, RoutedEventArgs e)
        {
            // Each command takes three consecutive addresses in its own group: health 21..23, ammo
            // 37..39 and energy 53..55. Each cmd must hold at least three bytes.
            List<DeviceParam> parameters = new List<DeviceParam>
            {
                ParamsInInterface.pSmartFAK_AmmoCount,
                ParamsInInterface.pSmartFAK_KeyDelay,
                ParamsInInterface.pSmartFAK_Destroyed,
                ParamsInInterface.pSmartFAK_GameMode,
                ParamsInInterface.pSmartFAK_RoundTime,
                ParamsInInterface.pSmartFAK_EnergyTime,
                ParamsInInterface.pSmartFAK_EmissionDuration,
                ParamsInInterface.pSmartFAK_AutoSend,
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 21, "", "", cmdHealth.cmd[0]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 22, "", "", cmdHealth.cmd[1]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 23, "", "", cmdHealth.cmd[2]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 37, "", "", cmdAmmo.cmd[0]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 38, "", "", cmdAmmo.cmd[1]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 39, "", "", cmdAmmo.cmd[2]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 53, "", "", cmdEnergy.cmd[0]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 54, "", "", cmdEnergy.cmd[1]),
                new RangeDeviceParam(ParamType.PeripheralDevices, -1, 55, "", "", cmdEnergy.cmd[2]),
            };
            // This call is awaited so the parameter upload completes before the device is reopened
            // for the direct command.
            await usbDevice.writeParamsToEndPoint(parameters, null);
            //Есть любой из параметров SmartFAK установлен на авто получать, тогда устройство попадёт в режим конфига... не будет реагировать на лазер, отправляем СОБЫТИЕ о выходе из режима конфига...
            usbDevice.Open();
            byte[] _out;
            // The fixed four-byte command is sent with the arguments 0, 250 and 10; its reply in
            // _out is not read.
            usbDevice.ExecuteCommand(new byte[] { 0x6A, 0xBF, 0x65, 0xDA }, 0, out _out, 250, 10);
            usbDevice.Close();
        }
    }
}
