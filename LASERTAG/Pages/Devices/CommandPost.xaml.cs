/*
 * Page for configuring a command-post device: it exposes three command selections for binding and
 * moves them, together with ten shared capture, 2x2 and respawn parameters, to and from the device
 * over usbDevice. Each selection is a Command whose first three cmd bytes map to consecutive
 * register addresses: 0xB1–0xB3, 0xB4–0xB6 and 0xB7–0xB9. Write sends the current selections. Read
 * seeds the same nine parameters with them, reads the device, then picks the first list entry
 * whose three bytes match what came back. OnIsActionEnabled decides when these actions are
 * allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using LASERTAG.Devices;

namespace LASERTAG.Pages.Devices
{
    /// <summary>
    /// Логика взаимодействия для CommandPost.xaml
    /// </summary>
    public partial class CommandPost : CustomPage
    {
        /// <summary>
        /// Default selections are taken when the page is constructed, and each static list is
        /// queried at that moment, so construction throws if the respawn or 2x2 list is empty or
        /// the respawn-mode list has fewer than two entries.
        /// </summary>
        protected Command _cmdRespawn = commandsRespawn[0];
        protected Command _cmdRespawnMode = commandsRespawnMode[1];
        protected Command _cmd2x2Mode = commands2x2Mode[0];

        /// <summary>
        /// DataContext is set to the page itself so the XAML can bind straight to the command lists
        /// and the selected-command properties below.
        /// </summary>
        public CommandPost()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Actions are allowed only when the base check passes, the device has at least one
        /// endpoint and it reports its type as a command post.
        /// </summary>
        public override bool OnIsActionEnabled()
        {
            return base.OnIsActionEnabled() && (usbDevice.endPoints.Count > 0)
                                            && (usbDevice.DeviceType == DeviceType.dtCommandPost);
        }
        /// <summary>
        /// Each read of these list properties runs a fresh LINQ filter over Commands.ListOfCommands
        /// and returns a new List in source order, so FirstOrDefault in Read_Click picks the
        /// earliest matching entry.
        /// </summary>
        public static List<Command> commandsRespawn
        {
            get { return Commands.ListOfCommands.Where(x => x.commandTypes.Contains(Command.CommandType.CommandPostCaptRespawn)).ToList(); }
        }
        /// <summary>
        /// The setters raise property-changed notification so a bound selector follows values
        /// assigned from Read_Click.
        /// </summary>
        public Command cmdRespawn
        {
            get { return _cmdRespawn; }
            set { _cmdRespawn = value; NotifyPropertyChanged();}
        }

        public static List<Command> commandsRespawnMode
        {
            get { return Commands.ListOfCommands.Where(x => x.commandTypes.Contains(Command.CommandType.CommandPostFAK)).ToList(); }
        }
        public Command cmdRespawnMode
        {
            get { return _cmdRespawnMode; }
            set { _cmdRespawnMode = value; NotifyPropertyChanged(); }
        }

        public static List<Command> commands2x2Mode
        {
            get { return Commands.ListOfCommands.Where(x => x.commandTypes.Contains(Command.CommandType.CommandPostCaptRespawn)).ToList(); }
        }
        public Command cmd2x2Mode
        {
            get { return _cmd2x2Mode; }
            set { _cmd2x2Mode = value; NotifyPropertyChanged(); }
        }

        /// <summary>
        /// Registers 0xB1 to 0xB9 each take one byte from cmd[0], cmd[1] or cmd[2] of a selected
        /// command, so every Command used here needs at least three cmd bytes.
        /// </summary>
        private async void Write_Click(object sender, RoutedEventArgs e)
        {
            await usbDevice.writeParamsToEndPoint(new List<DeviceParam>()
            {
                ParamsInInterface.pCapt_RadiationInterval,
                ParamsInInterface.pCapt_RadiationPower,
                ParamsInInterface.pCapt_HitsForCapture,
                ParamsInInterface.pCapt_RestoreTime,
                ParamsInInterface.pCapt_RoundTime,
                ParamsInInterface.pCapt_RespawnInterval,

                ParamsInInterface.p2x2_HitsForDestroy,
                ParamsInInterface.p2x2_RespawnCount,
                ParamsInInterface.p2x2_RestoreTime,

                ParamsInInterface.pRespawn_RestoreTime,

                //команды
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB1,"","", cmdRespawn.cmd[0] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB2,"","", cmdRespawn.cmd[1] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB3,"","", cmdRespawn.cmd[2] ),
                
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB4,"","", cmdRespawnMode.cmd[0] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB5,"","", cmdRespawnMode.cmd[1] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB6,"","", cmdRespawnMode.cmd[2] ),
                
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB7,"","", cmd2x2Mode.cmd[0] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB8,"","", cmd2x2Mode.cmd[1] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB9,"","", cmd2x2Mode.cmd[2] ),

            });
        }

        private async void Read_Click(object sender, RoutedEventArgs e)
        {
            // Each entry starts with the currently selected bytes, and after the read its
            // DataToWrite is compared, so entries 0–2, 3–5 and 6–8 must stay grouped to match the
            // three lists used below.
            var devParams = new RangeDeviceParam[] //порядок важен
            {
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB1,"","", cmdRespawn.cmd[0] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB2,"","", cmdRespawn.cmd[1] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB3,"","", cmdRespawn.cmd[2] ),
                
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB4,"","", cmdRespawnMode.cmd[0] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB5,"","", cmdRespawnMode.cmd[1] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB6,"","", cmdRespawnMode.cmd[2] ),
                
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB7,"","", cmd2x2Mode.cmd[0] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB8,"","", cmd2x2Mode.cmd[1] ),
                new RangeDeviceParam(ParamType.PeripheralDevices,-1,0xB9,"","", cmd2x2Mode.cmd[2] ),
            };

            await usbDevice.readParamsFromEndPoint(new List<DeviceParam>()
            {
                ParamsInInterface.pCapt_RadiationInterval,
                ParamsInInterface.pCapt_RadiationPower,
                ParamsInInterface.pCapt_HitsForCapture,
                ParamsInInterface.pCapt_RestoreTime,
                ParamsInInterface.pCapt_RoundTime,
                ParamsInInterface.pCapt_RespawnInterval,

                ParamsInInterface.p2x2_HitsForDestroy,
                ParamsInInterface.p2x2_RespawnCount,
                ParamsInInterface.p2x2_RestoreTime,

                ParamsInInterface.pRespawn_RestoreTime,

                //команды
                devParams[0], devParams[1], devParams[2],
                devParams[3], devParams[4], devParams[5],
                devParams[6], devParams[7], devParams[8],

            });

            //устанавливаем и выбираем комбо которое получилось
            var t = commandsRespawn.FirstOrDefault(c => c.cmd[0] == devParams[0].DataToWrite && c.cmd[1] == devParams[1].DataToWrite && c.cmd[2] == devParams[2].DataToWrite);
            // When nothing matches, the earlier selection is kept: for example, if the three bytes
            // read from 0xB1–0xB3 match no CommandPostCaptRespawn entry, cmdRespawn stays as it
            // was and no change is notified.
            if (t != null){ cmdRespawn = t; }

            t = commandsRespawnMode.FirstOrDefault(c => c.cmd[0] == devParams[3].DataToWrite && c.cmd[1] == devParams[4].DataToWrite && c.cmd[2] == devParams[5].DataToWrite);
            if (t != null) { cmdRespawnMode = t; }

            t = commands2x2Mode.FirstOrDefault(c => c.cmd[0] == devParams[6].DataToWrite && c.cmd[1] == devParams[7].DataToWrite && c.cmd[2] == devParams[8].DataToWrite);
            if (t != null) { cmd2x2Mode = t; }
        }

    }
}
