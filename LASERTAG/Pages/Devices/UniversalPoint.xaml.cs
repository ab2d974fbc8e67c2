/*
 * Configures a universal point device that runs one of three scenarios, with each setting held as
 * a bindable parameter object at a fixed address from 0 to 29. Seven commands are each stored as
 * two bytes at an address pair built by paramsForCommand. Seven flags in commandEnabledInfo decide
 * which pairs Write_Click sends. Read_Click always reads every pair and maps the bytes back to
 * list entries through updateCommand. All three scenarios take their interval choices from
 * GetIntervalDictionary.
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
    /// Логика взаимодействия для UniversalPoint.xaml
    /// </summary>
    public partial class UniversalPoint : CustomPage
    {
        /// <summary>
        /// Backs the seven *_IsEnabled properties by index 0 to 6 in declaration order; all start
        /// true, so every command pair is written until the user clears one.
        /// </summary>
        private bool[] commandEnabledInfo = Enumerable.Repeat(true, 7).ToArray();

        #region Inputs
        /// <summary>
        /// Address 0 selects the active scenario, and the default 1 is the first scenario's entry.
        /// </summary>
        public ListDeviceParam pScenarioNumber { get; private set; } = new ListDeviceParam(ParamType.PeripheralDevices, -1, 0,
            nameof(Resources.UniversalPoint_ScenarioNumberCaption), string.Empty, 1,
            new Dictionary<string, ushort>()
            {
                { Resources.UniversalPoint_Scenario1, 1 }, { Resources.UniversalPoint_Scenario2, 2 }, { Resources.UniversalPoint_Scenario3, 3 }
            });
        #endregion

        #region Scenario 1
        /// <summary>
        /// Scenario 1 uses addresses 1 to 3 for mode, interval and pulse count; its four commands
        /// take pairs 4–5, 6–7, 8–9 and 10–11 in both click handlers.
        /// </summary>
        public ListDeviceParam pScenario1_Mode { get; private set; } = new ListDeviceParam(ParamType.PeripheralDevices, -1, 1,
            nameof(Resources.ttOperatingModeCaption), string.Empty, 1,
            new Dictionary<string, ushort>()
            {
                { Resources.UniversalPoint_Scenario1_Mode_Radiation, 1 }, { Resources.UniversalPoint_Scenario1_Mode_Treatment, 2 },
                { Resources.UniversalPoint_Scenario1_Mode_Ammo, 3 }, { Resources.UniversalPoint_Scenario1_Mode_Anomaly, 4 },
                { Resources.UniversalPoint_Scenario1_Mode_Random, 5 },
            });
        /// <summary>
        /// The default 6 is the first code that GetIntervalDictionary labels in minutes, 1 minute 0
        /// seconds.
        /// </summary>
        public ListDeviceParam pScenario1_Interval { get; private set; } = new ListDeviceParam(ParamType.PeripheralDevices, -1, 2,
            nameof(Resources.ttSendingFrequencyCaption), string.Empty, 6, GetIntervalDictionary());
        public RangeDeviceParam pScenario1_ImpulseCount { get; private set; } = new RangeDeviceParam(ParamType.PeripheralDevices, -1, 3,
            nameof(Resources.ttNumberOfPulsesCaption), string.Empty, 1, 1, 30, 1);
        /// <summary>
        /// Initial commands are found by their first two bytes, and FirstOrDefault gives null if
        /// the list has no such entry.
        /// </summary>
        public Command pScenario1_Command_Radiation { get; set; } = Commands.FirstOrDefault(c => c.cmd[0] == 0xA0 && c.cmd[1] == 0x32);
        public Command pScenario1_Command_Treatment { get; set; } = Commands.FirstOrDefault(c => c.cmd[0] == 0x83 && c.cmd[1] == 0x05);
        public Command pScenario1_Command_Ammo { get; set; } = Commands.FirstOrDefault(c => c.cmd[0] == 0x81 && c.cmd[1] == 0x32);
        public Command pScenario1_Command_Anomaly { get; set; } = Commands.FirstOrDefault(c => c.cmd[0] == 0xA1 && c.cmd[1] == 0x32);
        #endregion

        #region Scenario 2
        /// <summary>
        /// The next parameter starts at 14 rather than 13, and this is one of two range parameters
        /// here that pass the extra trailing true.
        /// </summary>
        public RangeDeviceParam pScenario2_HP { get; private set; } = new RangeDeviceParam(ParamType.PeripheralDevices, -1, 12,
            nameof(Resources.ScenarioPeriodic_HP), string.Empty, 500, 1, 9999, 1, false, true);
        public ListDeviceParam pScenario2_TeamOwner { get; private set; } = new ListDeviceParam(ParamType.PeripheralDevices, -1, 14,
            nameof(Resources.ScenarioPeriodic_Owner), string.Empty, 0,
            new Dictionary<string, ushort>()
            {
                { Resources.ttTeamColorRed, 0 }, { Resources.ttTeamColorBlue, 1 },
                { Resources.ttTeamColorYellow, 2 }, { Resources.ttTeamColorGreen, 3 },
            });
        public RangeDeviceParam pScenario2_RegenerationSpeed { get; private set; } = new RangeDeviceParam(ParamType.PeripheralDevices, -1, 15,
            nameof(Resources.ScenarioPeriodic_RegenerationSpeed), string.Empty, 10, 1, 99, 1);
        public RangeDeviceParam pScenario2_RegenerationDelay { get; private set; } = new RangeDeviceParam(ParamType.PeripheralDevices, -1, 16,
            nameof(Resources.ScenarioPeriodic_RegenerationDelay), string.Empty, 10, 1, 255, 1);
        public ListDeviceParam pScenario2_Interval { get; private set; } = new ListDeviceParam(ParamType.PeripheralDevices, -1, 17,
            nameof(Resources.ScenarioPeriodic_Interval), string.Empty, 6, GetIntervalDictionary());
        public RangeDeviceParam pScenario2_ImpulseCount { get; private set; } = new RangeDeviceParam(ParamType.PeripheralDevices, -1, 18,
            nameof(Resources.ScenarioPeriodic_ImpulsesCount), string.Empty, 1, 1, 30, 1);
        /// <summary>
        /// Scenario 2's command pair sits at 19–20, right after the pulse count at 18.
        /// </summary>
        public Command pScenario2_Command_Treatment { get; set; } = Commands.FirstOrDefault(c => c.cmd[0] == 0xB4 && c.cmd[1] == 0x00);
        #endregion

        #region Scenario 3
        /// <summary>
        /// Scenario 3 starts at 21, and its radiation command pair takes 22–23 between this flag
        /// and the hold time.
        /// </summary>
        public BoolDeviceParam pScenario3_RadiationDelay { get; private set; } = new BoolDeviceParam(ParamType.PeripheralDevices, -1, 21,
            nameof(Resources.ScenarioContactLess_RadiationDelay), string.Empty, 5, 0, 255, 1, null, 0,
            true, false, false);
        public Command pScenario3_Command_Radiation { get; set; } = Commands.FirstOrDefault(c => c.cmd[0] == 0xA0 && c.cmd[1] == 0x32);
        /// <summary>
        /// As with pScenario2_HP, the next address is skipped: the interval starts at 26, not 25.
        /// </summary>
        public RangeDeviceParam pScenario3_HoldTime { get; private set; } = new RangeDeviceParam(ParamType.PeripheralDevices, -1, 24,
            nameof(Resources.ScenarioContactLess_HoldTime), string.Empty, 30, 1, 5999, 1, false, true);
        public ListDeviceParam pScenario3_Interval { get; private set; } = new ListDeviceParam(ParamType.PeripheralDevices, -1, 26,
            nameof(Resources.ScenarioContactLess_Interval), string.Empty, 6, GetIntervalDictionary());
        public RangeDeviceParam pScenario3_ImpulseCount { get; private set; } = new RangeDeviceParam(ParamType.PeripheralDevices, -1, 27,
            nameof(Resources.ScenarioContactLess_ImpulsesCount), string.Empty, 1, 1, 30, 1);
        /// <summary>
        /// Pair 28–29, after the pulse count at 27, holds the highest addresses this page uses.
        /// </summary>
        public Command pScenario3_Command_Treatment { get; set; } = Commands.FirstOrDefault(c => c.cmd[0] == 0xB4 && c.cmd[1] == 0x00);
        #endregion

        public UniversalPoint() : base()
        {
            InitializeComponent();
            // XAML bindings resolve against the parameter objects and flags declared on this page.
            DataContext = this;
        }

        #region Operation
        /// <summary>
        /// Adds two conditions to the base check: an endpoint must exist and the device must report
        /// itself as a universal point.
        /// </summary>
        public override bool OnIsActionEnabled() =>
            base.OnIsActionEnabled() && usbDevice.endPoints.Count > 0 && usbDevice.DeviceType == DeviceType.dtUniversalPoint;
        /// <summary>
        /// Builds labels for interval codes 1 to 255, each step worth ten seconds. Codes below 6
        /// show seconds only, so code 3 gives 30 seconds. From 6 onward the total is split by
        /// integer division into minutes and leftover seconds: 13 gives 130, shown as 2 minutes 10
        /// seconds, and 255 gives 42 minutes 30 seconds. Each code yields a different total, so Add
        /// never meets a duplicate key.
        /// </summary>
        private static Dictionary<string, ushort> GetIntervalDictionary()
        {
            Dictionary<string, ushort> dictionary = new Dictionary<string, ushort>();
            for (ushort interval = 1; interval <= 255; interval++)
            {
                if (interval < 6)
                    dictionary.Add(string.Format("{0} {1}", interval * 10, Resources.ttEdIzmSec), interval);
                else
                    dictionary.Add(string.Format("{0} {1} {2} {3}", (interval * 10) / 60, Resources.ttEdIzmMin, (interval * 10) % 60, Resources.ttEdIzmSec), interval);
            }
            return dictionary;
        }
        #endregion

        #region Settings
        /// <summary>
        /// Inside this page the property named Commands hides the class of the same name, so the
        /// class is reached through its full namespace path. The field initializers above search
        /// this list.
        /// </summary>
        public static List<Command> Commands => LASERTAG.Devices.Commands.ListOfCommands;
        /// <summary>
        /// Each setter stores its slot in commandEnabledInfo and raises a change event for itself
        /// alone.
        /// </summary>
        public bool pScenario1_Command_Radiation_IsEnabled { get => commandEnabledInfo[0]; set { commandEnabledInfo[0] = value; NotifyPropertyChanged(); } }
        public bool pScenario1_Command_Treatment_IsEnabled { get => commandEnabledInfo[1]; set { commandEnabledInfo[1] = value; NotifyPropertyChanged(); } }
        public bool pScenario1_Command_Ammo_IsEnabled { get => commandEnabledInfo[2]; set { commandEnabledInfo[2] = value; NotifyPropertyChanged(); } }
        public bool pScenario1_Command_Anomaly_IsEnabled { get => commandEnabledInfo[3]; set { commandEnabledInfo[3] = value; NotifyPropertyChanged(); } }
        public bool pScenario2_Command_Treatment_IsEnabled { get => commandEnabledInfo[4]; set { commandEnabledInfo[4] = value; NotifyPropertyChanged(); } }
        public bool pScenario3_Command_Radiation_IsEnabled { get => commandEnabledInfo[5]; set { commandEnabledInfo[5] = value; NotifyPropertyChanged(); } }
        public bool pScenario3_Command_Treatment_IsEnabled { get => commandEnabledInfo[6]; set { commandEnabledInfo[6] = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Turns a command into two one-byte parameters at consecutive addresses. Because of
        /// post-increment, startAddr 4 gives the first parameter address 4 and the second 5. The
        /// returned objects are the ones a read fills in.
        /// </summary>
        private DeviceParam[] paramsForCommand(Command command, byte startAddr) => new DeviceParam[]
        {
            new RangeDeviceParam(ParamType.PeripheralDevices, -1, startAddr++, string.Empty, string.Empty, command.cmd[0], 0, 255, 1, true),
            new RangeDeviceParam(ParamType.PeripheralDevices, -1, startAddr++, string.Empty, string.Empty, command.cmd[1], 0, 255, 1, true)
        };
        /// <summary>
        /// Compares only the first two bytes of each listed command and returns null when nothing
        /// matches, which Read_Click treats as keeping the old command.
        /// </summary>
        private Command updateCommand(DeviceParam[] data) => Commands.FirstOrDefault(c => c.cmd[0] == data[0].DataToWrite && c.cmd[1] == data[1].DataToWrite);
        private async void Write_Click(object sender, RoutedEventArgs e)
        {
            // The fourteen scenario parameters are always sent, and command pairs are appended
            // after them.
            List<DeviceParam> data = new List<DeviceParam>
            {
                pScenarioNumber,
                pScenario1_Mode, pScenario1_Interval, pScenario1_ImpulseCount,
                pScenario2_HP, pScenario2_TeamOwner, pScenario2_RegenerationSpeed, pScenario2_RegenerationDelay, pScenario2_Interval, pScenario2_ImpulseCount,
                pScenario3_RadiationDelay, pScenario3_HoldTime, pScenario3_Interval, pScenario3_ImpulseCount
            };
            // A cleared flag leaves its pair out of the write entirely; for example, disabling
            // Ammo drops addresses 8 and 9.
            if (pScenario1_Command_Radiation_IsEnabled)
                data.AddRange(paramsForCommand(pScenario1_Command_Radiation, 4));
            if (pScenario1_Command_Treatment_IsEnabled)
                data.AddRange(paramsForCommand(pScenario1_Command_Treatment, 6));
            if (pScenario1_Command_Ammo_IsEnabled)
                data.AddRange(paramsForCommand(pScenario1_Command_Ammo, 8));
            if (pScenario1_Command_Anomaly_IsEnabled)
                data.AddRange(paramsForCommand(pScenario1_Command_Anomaly, 10));
            if (pScenario2_Command_Treatment_IsEnabled)
                data.AddRange(paramsForCommand(pScenario2_Command_Treatment, 19));
            if (pScenario3_Command_Radiation_IsEnabled)
                data.AddRange(paramsForCommand(pScenario3_Command_Radiation, 22));
            if (pScenario3_Command_Treatment_IsEnabled)
                data.AddRange(paramsForCommand(pScenario3_Command_Treatment, 28));
            await usbDevice.writeParamsToEndPoint(data);
        }

        private async void Read_Click(object sender, RoutedEventArgs e)
        {
            List<DeviceParam> data = new List<DeviceParam>
            {
                pScenarioNumber,
                pScenario1_Mode, pScenario1_Interval, pScenario1_ImpulseCount,
                pScenario2_HP, pScenario2_TeamOwner, pScenario2_RegenerationSpeed, pScenario2_RegenerationDelay, pScenario2_Interval, pScenario2_ImpulseCount,
                pScenario3_RadiationDelay, pScenario3_HoldTime, pScenario3_Interval, pScenario3_ImpulseCount
            };
            // Every pair is read whatever its enabled flag says, and each array is kept so its
            // bytes can be matched after the read.
            DeviceParam[] s1_Radiation = paramsForCommand(pScenario1_Command_Radiation, 4);
            data.AddRange(s1_Radiation);
            DeviceParam[] s1_Treatment = paramsForCommand(pScenario1_Command_Treatment, 6);
            data.AddRange(s1_Treatment);
            DeviceParam[] s1_Ammo = paramsForCommand(pScenario1_Command_Ammo, 8);
            data.AddRange(s1_Ammo);
            DeviceParam[] s1_Anomaly = paramsForCommand(pScenario1_Command_Anomaly, 10);
            data.AddRange(s1_Anomaly);
            DeviceParam[] s2_Treatment = paramsForCommand(pScenario2_Command_Treatment, 19);
            data.AddRange(s2_Treatment);
            DeviceParam[] s3_Radiation = paramsForCommand(pScenario3_Command_Radiation, 22);
            data.AddRange(s3_Radiation);
            DeviceParam[] s3_Treatment = paramsForCommand(pScenario3_Command_Treatment, 28);
            data.AddRange(s3_Treatment);

            await usbDevice.readParamsFromEndPoint(data);

            // A pair whose bytes match no listed command keeps the previously selected command
            // instead of becoming null.
            pScenario1_Command_Radiation = updateCommand(s1_Radiation) ?? pScenario1_Command_Radiation;
            pScenario1_Command_Treatment = updateCommand(s1_Treatment) ?? pScenario1_Command_Treatment;
            pScenario1_Command_Ammo = updateCommand(s1_Ammo) ?? pScenario1_Command_Ammo;
            pScenario1_Command_Anomaly = updateCommand(s1_Anomaly) ?? pScenario1_Command_Anomaly;
            pScenario2_Command_Treatment = updateCommand(s2_Treatment) ?? pScenario2_Command_Treatment;
            pScenario3_Command_Radiation = updateCommand(s3_Radiation) ?? pScenario3_Command_Radiation;
            pScenario3_Command_Treatment = updateCommand(s3_Treatment) ?? pScenario3_Command_Treatment;
            // The command properties are plain auto-properties that raise no change event, so one
            // notification follows all seven assignments.
            NotifyPropertyChanged("");
        }
        #endregion
    }
}
